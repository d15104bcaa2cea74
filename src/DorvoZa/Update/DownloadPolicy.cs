using System.Net;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace DorvoZa.Update;

/// <summary>
/// One artifact row of the online route policy, with the address its source binds to.
/// </summary>
internal sealed record RoutePolicyArtifact(string Arch, string Role, string Path, long Size, string Sha256, Uri? Source)
{
    /// <summary>
    /// A planned part matches its row by role; with exact set, also by size and digest.
    /// </summary>
    internal bool Matches(PackagePart part, bool exact) =>
        part.Key == Role && (!exact || part.Size == Size && UpdateSecurity.Equal(part.Sha256, Sha256));
}

internal static class RoutePolicyValue
{
    /// <summary>
    /// A family name is 1 to 32 lowercase ASCII letters, digits or hyphens.
    /// </summary>
    internal static bool Family(string family) =>
        family.Length is >= 1 and <= 32 && family.All(static character => char.IsAsciiLetterLower(character) || char.IsAsciiDigit(character) || character == '-');

    /// <summary>
    /// Two addresses are the same when their canonical absolute forms are equal, byte for byte.
    /// </summary>
    internal static bool Exact(Uri? left, Uri? right) =>
        left is { IsAbsoluteUri: true } && right is { IsAbsoluteUri: true } && string.Equals(left.AbsoluteUri, right.AbsoluteUri, StringComparison.Ordinal);

    /// <summary>
    /// No content coding other than identity.
    /// </summary>
    internal static bool Identity(ICollection<string> contentEncoding) =>
        contentEncoding.All(static coding => string.Equals(coding, "identity", StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// The body is opaque bytes: an octet stream or a zip archive.
    /// </summary>
    internal static bool Identity(MediaTypeHeaderValue? contentType) =>
        contentType?.MediaType is "application/octet-stream" or "application/zip";

    /// <summary>
    /// max-age (s-maxage first) gives the lifetime; no-cache or no-store give none.
    /// </summary>
    internal static TimeSpan? FreshLifetime(CacheControlHeaderValue? cacheControl) =>
        cacheControl is null || cacheControl.NoCache || cacheControl.NoStore ? null : cacheControl.SharedMaxAge ?? cacheControl.MaxAge;

    /// <summary>
    /// A directory source (ending in '/') takes the artifact path; any other source is the artifact's
    /// own address.
    /// </summary>
    internal static Uri? Locator(Uri? source, string path) =>
        source is null ? null : source.AbsolutePath.EndsWith('/') ? new Uri(source, string.Join('/', path.Split('/').Select(Uri.EscapeDataString))) : source;

    /// <summary>
    /// Whether the requested names form a whole set whose parts must match the policy by size and
    /// digest: a model set, or more than one part.
    /// </summary>
    internal static bool PartSet(IReadOnlyList<string> parts, bool models) => models || parts.Count > 1;
}

internal static class UpdateSecurity
{
    internal const string Platform = "windows";
    internal const string Architecture = "x64";
    internal const string SourceDigestHeader = "X-DorvoZa-Source-Sha256";

    /// <summary>
    /// Constant-time comparison of two digests; a missing one never matches.
    /// </summary>
    internal static bool Equal(string? left, string? right) =>
        left is not null && right is not null && CryptographicOperations.FixedTimeEquals(Encoding.ASCII.GetBytes(left), Encoding.ASCII.GetBytes(right));

    internal static string Hex(JsonElement value, string name) =>
        value.ValueKind == JsonValueKind.String && value.GetString() is { Length: 64 } text && text.All(char.IsAsciiHexDigitLower)
            ? text : throw new InvalidDataException($"Invalid {name}");
}

internal static class UpdateOrigins
{
    internal static readonly Uri Primary = new("https://update.dorvoza.example/");

    internal static bool FirstParty(Uri? value) => value is { IsAbsoluteUri: true } && value.Scheme == Uri.UriSchemeHttps && value.IdnHost == Primary.IdnHost;

    internal static bool GitHub(Uri? value) => value is { IsAbsoluteUri: true } && value.Scheme == Uri.UriSchemeHttps && value.IdnHost == "github.com";
}

internal static class UpdateVersion
{
    /// <summary>This build's version, normalized.</summary>
    internal static string Current => Normalize(typeof(UpdateVersion).Assembly.GetName().Version!);

    /// <summary>
    /// Three components, missing ones as 0: 2.4 becomes 2.4.0.
    /// </summary>
    internal static string Normalize(System.Version version) =>
        $"{version.Major}.{Math.Max(version.Minor, 0)}.{Math.Max(version.Build, 0)}";

    /// <summary>
    /// A release is tagged "v" plus its normalized version; a fourth component has no tag.
    /// </summary>
    internal static bool ReleaseTag(System.Version version, out string tag)
    {
        tag = version.Revision > 0 ? "" : "v" + Normalize(version);
        return tag.Length > 0;
    }
}

internal enum DownloadArtifact
{
    Plan,
    Update,
}

internal static class DownloadPlan
{
    internal static readonly HttpRequestOptionsKey<DownloadArtifact> ArtifactOption = new("DorvoZa.DownloadArtifact");

    /// <summary>
    /// Asks for the range, valid only while the entity is still the one named.
    /// </summary>
    internal static void Apply(HttpRequestMessage request, RangeHeaderValue? range, EntityTagHeaderValue? entity)
    {
        request.Headers.Range = range;
        if (range is not null && entity is not null)
            request.Headers.IfRange = new RangeConditionHeaderValue(entity);
    }

    /// <summary>
    /// Reads cache directives from text; text that holds none gives null.
    /// </summary>
    internal static CacheControlHeaderValue? Parse(string text) =>
        CacheControlHeaderValue.TryParse(text, out CacheControlHeaderValue? value) ? value : null;
}

internal static class DownloadEvidence
{
    /// <summary>
    /// A redirect may come from any request; otherwise a ranged request must get 206 and a whole
    /// request must not, and a 206 must name its range.
    /// </summary>
    internal static bool Expected(HttpResponseMessage response, UpdateRelease release, bool ranged) =>
        response.StatusCode is HttpStatusCode.MovedPermanently or HttpStatusCode.Found or HttpStatusCode.SeeOther or
            HttpStatusCode.TemporaryRedirect or HttpStatusCode.PermanentRedirect ||
        (ranged ? response.StatusCode == HttpStatusCode.PartialContent && response.Content.Headers.ContentRange is not null
            : response.StatusCode != HttpStatusCode.PartialContent);
}
