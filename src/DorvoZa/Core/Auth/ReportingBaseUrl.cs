/*
 * Chooses the reporting server base URL for an update channel and joins a base URL to a path
 * segment with exactly one slash between them.
 */
using System;

namespace DorvoZa.Core.Auth;

public static class ReportingBaseUrl
{
    public const string Stable = "https://reports.example";
    public const string Custom = "https://custom.reports.example";

    public static string Resolve(UpdateChannel channel)
    {
        // Any channel other than Custom gets the Stable URL.
        return channel == UpdateChannel.Custom
            ? Custom
            : Stable;
    }

    public static string Combine(string baseUrl, string pathSegment)
    {
        // All trailing and leading slashes are removed, so "a//" and "/b" give "a/b".
        var trimmedBase = baseUrl.TrimEnd('/');
        var trimmedPath = pathSegment.TrimStart('/');
        return $"{trimmedBase}/{trimmedPath}";
    }
}
