/*
 * Fixes the set of download routes, derives a release's canonical archive URL and follows
 * redirects for one update part, checking every hop against that set. Load parses an embedded
 * registry once, the first time DownloadRoutes is used. Send uses Archive, ArchiveRoute and
 * Resolve to match each URL it visits to a registry row before requesting it, and hands back the
 * first acceptable 200 or 206 response as a RouteResponse that the caller must dispose.
 * DownloadRouteState keeps a network-change counter that callers use as an epoch. Its Remember,
 * Failed, Cached and Queue methods share per-key order history under one lock, and entries from
 * older epochs are dropped when they are read.
 */
namespace DorvoZa.Update;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.NetworkInformation;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Template holds placeholders that Resolve substitutes, and Priority is 10 times the row's 1-based
/// position, as Load and DownloadRoutePolicy.Parse both require.
/// </summary>
internal sealed record DownloadRoute(string Id, string Family, string Template, int Priority);

internal static class DownloadRoutes
{
    internal const string Contract = "SYSAFEN-DOWNLOAD-ROUTES-20261112-01";
    internal const int Revision = 2;
    /// <summary>
    /// MaximumPolicy caps the policy body that DownloadRoutePolicyCache accepts, and
    /// MaximumCandidates is both the exact registry size and the upper bound on policy rows and
    /// bound candidates.
    /// </summary>
    internal const int MaximumPolicy = 32 * 1024, MaximumCandidates = 10, ScreenBytes = 16 * 1024,
        ConfirmationBytes = 128 * 1024, BodyBudget = 512 * 1024;
    internal static readonly Uri PolicyUri = new("https://download.dorvoza.example/routes/v1/stable.json");

    /// <summary>
    /// Built by the static initializer, so a malformed embedded registry throws there and
    /// DownloadRoutes then fails with TypeInitializationException on every use.
    /// </summary>
    internal static readonly IReadOnlyList<DownloadRoute> Registry = Load();

    private static IReadOnlyList<DownloadRoute> Load()
    {
        using var document = JsonDocument.Parse(DorvoZa.Resources.RouteRegistryV2.RawJson);
        var root = document.RootElement;
        // The root must have exactly four properties, and the checks below read routes, version,
        // contract and sourcePath, so an extra or renamed key is rejected.
        if (root.EnumerateObject().Count() != 4)
            throw new InvalidOperationException("Invalid route registry");
        var rows = root.GetProperty("routes").EnumerateArray().Select(static (row, index) =>
        {
            if (row.EnumerateObject().Count() != 4) throw new InvalidOperationException("Invalid route row");
            var id = row.GetProperty("id").GetString() ?? "";
            var family = row.GetProperty("family").GetString() ?? "";
            var template = row.GetProperty("template").GetString() ?? "";
            var priority = row.GetProperty("priority").GetInt32();
            // Ids may contain only ASCII letters, digits, dots and hyphens, and the template must
            // be one of four fixed placeholder forms. Priority must equal (index + 1) * 10, so the
            // third row must carry 30.
            if (!id.All(static character => char.IsAsciiLetterOrDigit(character) || character is '.' or '-') ||
                !RoutePolicyValue.Family(family) ||
                template is not ("{first-party}" or "{source}" or "{repository}{tag}{asset}" or "{mirror}{display-url}") ||
                template.Contains('%') || priority != (index + 1) * 10)
                throw new InvalidOperationException("Invalid route identity");
            return new DownloadRoute(id, family, template, priority);
        }).ToArray();
        // Requires the exact revision, exactly MaximumCandidates rows and an ordinal contract
        // match. The full source path must end in resources/download-routes.v2.json, using the
        // platform separator, and both ids and families must be unique.
        if (root.GetProperty("version").GetInt64() != Revision || rows.Length != MaximumCandidates ||
            !string.Equals(root.GetProperty("contract").GetString(), Contract, StringComparison.Ordinal) ||
            !Path.GetFullPath(root.GetProperty("sourcePath").GetString()!).EndsWith(Path.Combine(
                "resources", "download-routes.v2.json"), StringComparison.OrdinalIgnoreCase) ||
            !rows.GroupBy(static route => route.Id, StringComparer.Ordinal).All(static group => group.Count() == 1) ||
            !rows.GroupBy(static route => route.Family, StringComparer.Ordinal).All(static group => group.Count() == 1))
            throw new InvalidOperationException("Invalid route registry");
        return rows;
    }

    /// <summary>
    /// Tries the GitHub form first, when SourceUrl is exact HTTPS on github.com and ReleaseTag
    /// yields a tag, giving releases/download/{tag}/update.zip. Otherwise ArchiveUrl is accepted
    /// only if it equals the first-party URL built from the normalized version. Any other release
    /// gives null.
    /// </summary>
    internal static Uri? Archive(UpdateRelease release)
    {
        Uri? source = null;
        if (UpdateTrust.ExactHttps(release.SourceUrl)?.IdnHost == "github.com" &&
                UpdateVersion.ReleaseTag(release.Version, out var tag) &&
                Uri.TryCreate($"https://github.com/example-owner/DorvoZa/releases/download/{tag}/update.zip", UriKind.Absolute,
                    out var github))
            source = github;
        else if (UpdateTrust.ExactHttps(release.ArchiveUrl) is { } archive &&
                Uri.TryCreate($"https://update.dorvoza.example/v{UpdateVersion.Normalize(release.Version)}/update.zip",
                    UriKind.Absolute, out var first) && archive.AbsoluteUri == first.AbsoluteUri)
            source = first;
        return source;
    }

    /// <summary>
    /// Only the first-party family substitutes {first-party}; every other family substitutes
    /// {source}. {tag} is the second-to-last path segment with its trailing slash, so for
    /// .../download/v1/update.zip the form {repository}{tag}{asset} becomes the repository prefix +
    /// "v1/" + "update.zip".
    /// </summary>
    internal static Uri? Resolve(DownloadRoute route, Uri archive, Uri firstParty)
    {
        var asset = Uri.EscapeDataString(Path.GetFileName(archive.AbsolutePath));
        var value = (route.Family == "first-party" ? route.Template.Replace("{first-party}", firstParty.AbsoluteUri, StringComparison.Ordinal)
            : route.Template.Replace("{source}", archive.AbsoluteUri, StringComparison.Ordinal))
            .Replace("{repository}", "https://github.com/example-owner/DorvoZa/releases/download/", StringComparison.Ordinal)
            .Replace("{tag}", archive.Segments[^2], StringComparison.Ordinal)
            .Replace("{asset}", asset, StringComparison.Ordinal)
            .Replace("{mirror}", "https://dorvoza-mirror.example/", StringComparison.Ordinal)
            .Replace("{display-url}", archive.AbsoluteUri, StringComparison.Ordinal);
        // The resolved text must parse as an absolute URI and still contain the escaped file name;
        // otherwise the route gives null and cannot match.
        return !route.Template.Contains('%') && Uri.TryCreate(value, UriKind.Absolute, out var uri) &&
                value.Contains(asset, StringComparison.Ordinal) ? uri : null;
    }

    /// <summary>
    /// Compares with Uri equality and returns the first registry row whose resolved URL matches.
    /// Null means no route produces this URL, and Send rejects the hop in that case.
    /// </summary>
    internal static DownloadRoute? ArchiveRoute(Uri value, Uri archive, Uri firstParty) =>
        Registry.FirstOrDefault(route => Equals(Resolve(route, archive, firstParty), value));
}

/// <summary>
/// Disposing the record disposes the response it owns. RawPart is true when Send was given no
/// canonical range.
/// </summary>
internal sealed record RouteResponse(HttpResponseMessage Message, string Family, bool RawPart) : IDisposable
{
    public void Dispose() => Message.Dispose();
}

internal static class DownloadRouteTransport
{
    /// <summary>
    /// Set on every request's Options so the send delegate can read the probe flag.
    /// </summary>
    internal static readonly HttpRequestOptionsKey<bool> ProbeOption = new("DorvoZa.BoundedRouteProbe");

    /// <summary>
    /// HttpHeaders.GetValues throws when the source-digest header is absent. When it is present,
    /// every value must be free of CR and LF, and encoding and type must pass
    /// RoutePolicyValue.Identity.
    /// </summary>
    internal static bool Identity(HttpContentHeaders headers) =>
        RoutePolicyValue.Identity(headers.ContentEncoding) && RoutePolicyValue.Identity(headers.ContentType) &&
            headers.GetValues(UpdateSecurity.SourceDigestHeader).All(value => !value.Contains('\r') && !value.Contains('\n'));

    /// <summary>
    /// Runs at most nine requests, the first plus up to eight redirects, and re-derives the archive
    /// and matching route on every hop. Any failed check disposes the response and returns null.
    /// </summary>
    internal static async Task<RouteResponse?> Send(UpdateRelease release, Uri initial, Uri firstParty,
        PackagePart rawPart, RangeHeaderValue? canonicalRange, bool probe,
        Func<HttpRequestMessage, CancellationToken, Task<HttpResponseMessage>> send, CancellationToken cancel)
    {
        const int maximumRedirects = 8;
        var current = initial;
        for (var hops = 0; hops <= maximumRedirects; hops++)
        {
            var archive = DownloadRoutes.Archive(release);
            var route = archive is null ? null : DownloadRoutes.ArchiveRoute(current, archive, firstParty);
            var github = archive?.IdnHost == "github.com";
            // An IPv4-mapped literal is reduced to IPv4 so the IPv6-only tests below skip it. A
            // host name leaves literal null, so the address tests are skipped entirely.
            var origin = IPAddress.TryParse(current.IdnHost, out var literal) && literal.IsIPv4MappedToIPv6
                ? literal.MapToIPv4()
                : literal;
            if (current.Scheme != Uri.UriSchemeHttps || current.UserInfo.Length > 0 || current.IsLoopback ||
                    origin?.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6 && (origin.IsIPv6SiteLocal ||
                        origin.IsIPv6UniqueLocal || origin.IsIPv6LinkLocal || origin.IsIPv6Multicast) ||
                    route is null || firstParty.Scheme != Uri.UriSchemeHttps ||
                    !((RoutePolicyValue.Exact(current, firstParty) && RoutePolicyValue.Exact(archive!, firstParty)) || Equals(github ? firstParty : null, firstParty)))
                return null;
            var request = new HttpRequestMessage(HttpMethod.Get, current);
            request.Options.Set(DownloadPlan.ArtifactOption, DownloadArtifact.Update);
            request.Options.Set(ProbeOption, probe);
            // The canonical range wins when given; otherwise the part's own allowed range is
            // applied.
            DownloadPlan.Apply(request, canonicalRange ?? rawPart.AllowRange, null);
            var response = await send(request, cancel);
            // For a GitHub archive with the primary first party, the response's final request URI
            // must equal current, so a hop followed inside the send delegate is rejected.
            if (!DownloadEvidence.Expected(response, release, canonicalRange is not null) ||
                github && firstParty == UpdateOrigins.Primary && !Uri.Equals(response.RequestMessage?.RequestUri, current))
            {
                response.Dispose();
                return null;
            }
            if (response.StatusCode is HttpStatusCode.MovedPermanently or HttpStatusCode.Found or HttpStatusCode.SeeOther or
                HttpStatusCode.TemporaryRedirect or HttpStatusCode.PermanentRedirect)
            {
                // A redirect needs a Location. From the first-party URL of a GitHub archive it may
                // only point exactly at UpdateOrigins.Primary. A relative Location is resolved
                // against current, and the next iteration vets the new URL.
                if (response.Headers.Location is not { } location || github && Equals(current, firstParty) &&
                        !RoutePolicyValue.Exact(location, UpdateOrigins.Primary))
                {
                    response.Dispose();
                    return null;
                }
                current = location.IsAbsoluteUri ? location : new Uri(current, location);
                response.Dispose();
            }
            else
            {
                // Only 200 or 206 succeeds. A GitHub 200 must have been served from current, and
                // non-GitHub responses must also pass Identity before the part's own header check.
                if (response.StatusCode is (HttpStatusCode.OK or HttpStatusCode.PartialContent) &&
                    !(github && response.StatusCode == HttpStatusCode.OK &&
                        !Equals(response.RequestMessage?.RequestUri, current)) &&
                    (github || Identity(response.Content.Headers)) && rawPart.VerifyHeaders(response.Content.Headers))
                    return new RouteResponse(response, route.Family, canonicalRange is null);
                response.Dispose();
                return null;
            }
        }
        // Reached after the ninth request still redirects.
        return null;
    }
}

internal sealed record RouteObservation(DownloadRoute Route, string Family, TimeSpan Elapsed, bool Confirmed);

internal sealed class DownloadRouteState
{
    /// <summary>
    /// Read atomically because the increment comes from the network-change event thread.
    /// </summary>
    internal long Network => Interlocked.Read(in network);
    internal TimeProvider Clock { get; }
    private long network;
    private readonly object sync = new();
    private readonly Dictionary<string, History> histories = new(StringComparer.Ordinal);
    /// <summary>
    /// A single-holder gate and a policy cache shared by everything using this state.
    /// </summary>
    internal readonly SemaphoreSlim SelectionGate = new(1, 1);
    internal readonly DownloadRoutePolicyCache Policy = new();

    internal DownloadRouteState(TimeProvider? clock = null, bool observeNetwork = true)
    {
        Clock = clock ?? TimeProvider.System;
        // Passing false leaves NetworkChanged as the only way the epoch advances.
        if (observeNetwork)
            NetworkChange.NetworkAddressChanged += (_, _) => NetworkChanged();
    }

    internal void NetworkChanged() => Interlocked.Increment(ref network);

    /// <summary>
    /// Callers must hold sync. At 16 keys, adding a new one first evicts whichever key the
    /// dictionary enumerates first.
    /// </summary>
    private History Get(string key)
    {
        if (!histories.TryGetValue(key, out var value))
        {
            if (histories.Count == 16) histories.Remove(histories.Keys.First());
            histories.Add(key, value = new History());
        }
        return value;
    }

    /// <summary>
    /// Drops failures recorded under other epochs, then returns the stored order minus failed
    /// routes. That happens only when policy, epoch and a non-empty order all match; for example,
    /// order [a, b, c] with b failed gives [a, c]. If every route failed the result is empty, not
    /// null.
    /// </summary>
    internal string[]? Cached(string key, string policy, long epoch)
    {
        lock (sync)
        {
            var history = Get(key);
            foreach (var item in history.Failed.Where(item => item.Value != epoch).ToArray())
                history.Failed.Remove(item.Key);
            return history.Policy == policy && history.Order.Length > 0 && history.Measured == epoch
                ? history.Order.Where(route => !history.Failed.ContainsKey(route)).ToArray() : null;
        }
    }

    /// <summary>
    /// Routes in the stored order sort by their index there. Unknown or failed routes share the
    /// rank just past the last index, and with no order every route gets rank 0. Ties are broken by
    /// a SHA-256 value of key, measured epoch and id, offset by Rotation modulo 65521, then by
    /// input position. Order [b, a] with input [a, b, c] yields b, a, c.
    /// </summary>
    internal DownloadRoute[] Queue(string key, IReadOnlyList<DownloadRoute> routes, long epoch)
    {
        lock (sync)
        {
            var history = Get(key);
            foreach (var item in history.Failed.Where(item => item.Value != epoch).ToArray())
                history.Failed.Remove(item.Key);
            var known = history.Order.Select(id => Array.IndexOf(history.Order, id)).ToArray();
            var ranked = routes.Select((route, index) => new
                    { Route = route, Rank = Array.FindIndex(history.Order, id => id == route.Id), Known = Array.IndexOf(history.Order,
                            route.Id), Position = index, Tie = ((BitConverter.ToUInt32(System.Security.Cryptography.SHA256.HashData(
                                Encoding.UTF8.GetBytes($"{key}|{history.Measured}|{route.Id}")), 0) + (long)history.Rotation) % 65521) })
                .OrderBy(item => item.Rank < 0 || history.Failed.ContainsKey(item.Route.Id) ? known.DefaultIfEmpty(-1).Max() + 1
                    : item.Rank).ThenBy(item => item.Tie).ThenBy(item => item.Position).Select(item => item.Route).ToArray();
            // Advances per call so repeated queues shift the tie-break values.
            history.Rotation = (history.Rotation + 1) % 65521;
            return ranked;
        }
    }

    /// <summary>
    /// Replaces the whole history for the key and clears failures and rotation.
    /// </summary>
    internal void Remember(string key, string policy, IEnumerable<string> order, long epoch)
    {
        lock (sync)
        {
            var history = Get(key);
            history.Policy = policy;
            history.Order = order.ToArray();
            history.Measured = epoch;
            history.Rotation = 0;
            history.Failed.Clear();
        }
    }

    internal void Failed(string key, string route, long epoch)
    {
        lock (sync)
        {
            var history = Get(key);
            // A failure reported against an epoch other than the measured one is ignored.
            if (history.Measured == epoch) history.Failed[route] = epoch;
        }
    }

    private sealed class History
    {
        internal string Policy = "";
        internal string[] Order = [];
        internal long Measured;
        internal int Rotation;
        internal readonly Dictionary<string, long> Failed = new(StringComparer.Ordinal);
    }
}
