/*
 * Parses the downloadable route policy, matches it against a release's package plan and caches it
 * under HTTP validators. Parse rejects any deviation in schema, revision, row shape or artifact
 * set, and keys the policy by a lowercase hex SHA-256 of the raw bytes. Bind checks the release
 * digests and every plan part against the policy artifacts. It then picks candidate routes: only
 * the raw-part family for manifest or signature parts, otherwise routes Resolve accepts for the
 * release archive. DownloadRoutePolicyCache serializes fetches and serves a fresh copy within the
 * current network epoch. It revalidates with ETag and Date, and falls back to the cached copy on
 * transport errors in the same epoch.
 */
namespace DorvoZa.Update;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// FirstParty is set only for raw parts hosted first-party; in every other case it holds null.
/// </summary>
internal sealed record RouteAvailability(IReadOnlyList<DownloadRoute> Routes, Uri FirstParty, bool GitHub);

internal sealed class DownloadRoutePolicy(long revision, string digest, IReadOnlyList<DownloadRoute> routes,
    IReadOnlyList<RoutePolicyArtifact> artifacts)
{
    private IReadOnlyList<DownloadRoute> routes = routes;
    private IReadOnlyList<RoutePolicyArtifact> artifacts = artifacts;

    internal long Revision { get; } = revision;

    internal string Digest { get; } = digest;

    /// <summary>
    /// Requires a string of 1 to maximum characters with no control characters; anything else
    /// throws InvalidDataException.
    /// </summary>
    private static string Text(JsonElement value, string name, int maximum = 128)
    {
        var text = value.GetProperty(name).GetString();
        if (text is null || text.Length < 1 || text.Length > maximum || text.Any(char.IsControl))
            throw new InvalidDataException("Invalid route policy text");
        return text;
    }

    /// <summary>
    /// A JSON null yields null; any other value must be text of up to 2048 characters passed
    /// through ExactHttps.
    /// </summary>
    private static Uri? Source(JsonElement value, string name) =>
        value.GetProperty(name).ValueKind != JsonValueKind.Null ? UpdateTrust.ExactHttps(Text(value, name, 2048)) : null;

    internal static DownloadRoutePolicy Parse(byte[] bytes)
    {
        using var document = JsonDocument.Parse(bytes);
        var root = document.RootElement;
        // Exactly six root properties are allowed, and revision must be a JSON number.
        if (root.EnumerateObject().Count() != 6 || Text(root, "schema") !=
            "dorvoza-download-routes-v2" || root.GetProperty("revision").ValueKind != JsonValueKind.Number)
            throw new InvalidDataException("Unsupported route policy");
        var revision = root.GetProperty("revision").GetInt64();
        // The raw JSON text must also equal the invariant decimal rendering of the value, so only
        // the plain integer spelling passes.
        if (revision != DownloadRoutes.Revision || root.GetProperty("revision").GetRawText() != revision.ToString(
                System.Globalization.CultureInfo.InvariantCulture))
            throw new InvalidDataException("Unsupported route policy revision");

        var rows = root.GetProperty("routes").EnumerateArray().Select(static (row, index) =>
        {
            if (row.EnumerateObject().Count() != 4) throw new InvalidDataException("Invalid route row");
            var id = Text(row, "id");
            var family = Text(row, "family");
            if (!id.All(static character => char.IsAsciiLetterOrDigit(character) || character is '.' or '-') ||
                !RoutePolicyValue.Family(family))
                throw new InvalidDataException("Invalid route identity");
            var priority = row.GetProperty("priority").ValueKind == JsonValueKind.Number &&
                row.GetProperty("priority").TryGetInt32(out var value) && value == (index + 1) * 10
                    ? value
                    : throw new InvalidDataException("Invalid route priority");
            return new DownloadRoute(id, family, Text(row, "template", 512), priority);
        }).ToArray();
        // Between 1 and MaximumCandidates rows with unique ids and families. Unlike the registry,
        // templates here are free text of up to 512 characters.
        if (rows.Length < 1 || rows.Length > DownloadRoutes.MaximumCandidates ||
            !rows.GroupBy(static route => route.Id, StringComparer.Ordinal).All(static group => group.Count() == 1) ||
            !rows.GroupBy(static route => route.Family, StringComparer.Ordinal).All(static group => group.Count() == 1))
            throw new InvalidDataException("Invalid route policy");

        var sources = root.GetProperty("sources");
        var firstSource = Source(sources, "firstParty");
        var githubSource = Source(sources, "github");
        var artifacts = root.GetProperty("artifacts").EnumerateArray().Select(row =>
        {
            if (row.EnumerateObject().Count() != 6 ||
                Text(row, "arch") != UpdateSecurity.Architecture ||
                UpdateTrust.PositiveSize(row.GetProperty("size")) is not { } size)
                throw new InvalidDataException("Invalid route artifact");
            var path = Text(row, "path");
            var original = UpdateTrust.ExactHttps(Text(row, "source"));
            // Without a firstParty source each artifact keeps its own source. Otherwise
            // first-party artifacts are rebound to that source and GitHub ones to the github
            // source. Any other origin becomes null, which the check below rejects.
            var bound = firstSource is null
                ? original!
                : UpdateOrigins.FirstParty(original) ? firstSource : UpdateOrigins.GitHub(original) ? githubSource : null!;
            return new RoutePolicyArtifact(Text(row, "arch"), Text(row, "role"), path, size,
                UpdateSecurity.Hex(row.GetProperty("sha256"), "sha256"), RoutePolicyValue.Locator(bound, path));
        }).ToArray();
        // Artifact roles must list the required part keys in exactly the same order.
        if (artifacts.Any(static artifact => artifact.Source is null) ||
            !artifacts.Select(static artifact => artifact.Role).SequenceEqual(
                OptionalPackageParts.Required.Select(static part => part.Key), StringComparer.Ordinal))
            throw new InvalidDataException("Incomplete route artifacts");
        // The digest also feeds DownloadPlan.Parse in the cache as a last fallback for the fresh
        // lifetime.
        return new DownloadRoutePolicy(revision, Convert.ToHexString(SHA256.HashData(bytes)).ToLowerInvariant(), rows,
            artifacts);
    }

    /// <summary>
    /// Returns null unless all three release digests match the plan, the plan has one part per
    /// artifact and each part matches some artifact. Manifest and signature parts count as raw.
    /// </summary>
    internal RouteAvailability? Bind(UpdateRelease release, PackageParts plan, PackagePart part)
    {
        var archive = DownloadRoutes.Archive(release);
        var raw = OptionalPackageParts.Manifest.SequenceEqual(part.Parts, StringComparer.Ordinal) ||
            OptionalPackageParts.Signature.SequenceEqual(part.Parts, StringComparer.Ordinal);
        var models = OptionalPackageParts.Models.SequenceEqual(part.Parts, StringComparer.Ordinal);
        var required = RoutePolicyValue.PartSet(part.Parts, models);
        var parts = plan.Parts;
        if (!UpdateSecurity.Equal(release.NodeSha256, plan.NodeDigest) ||
            !UpdateSecurity.Equal(release.AppSha256, plan.AppDigest) || !UpdateSecurity.Equal(release.DkmsSha256,
                plan.DkmsDigest) || parts.Length != artifacts.Count ||
            !parts.All(part => artifacts.Any(artifact => artifact.Matches(part, required))))
            return null;
        Uri? firstUri = null;
        var githubUri = false;
        if (raw)
        {
            var artifact = artifacts.First(artifact => artifact.Matches(part, false));
            // For raw parts, the artifact's normalized source must equal the part's source, and
            // the part must be first-party or GitHub hosted.
            if (!new Uri($"{artifact.Source}.sha256").AbsoluteUri.Equals($"{part.Source}.sha256",
                    StringComparison.Ordinal)) return null;
            firstUri = UpdateOrigins.FirstParty(part.Source) ? part.Source : null;
            githubUri = UpdateOrigins.GitHub(part.Source);
            if (firstUri is null && !githubUri) return null;
        }
        // Non-raw parts keep routes that Resolve accepts with the archive standing in for both the
        // archive and first-party URLs. No release archive leaves none.
        var candidates = routes.Where(route => raw ? route.Family == "raw-part" : archive is not null &&
            DownloadRoutes.Resolve(route, archive, archive) is not null).ToArray();
        return candidates.Length > 0 && candidates.Length <= DownloadRoutes.MaximumCandidates
            ? new RouteAvailability(candidates, firstUri!, githubUri) : null;
    }
}

internal sealed class DownloadRoutePolicyCache
{
    private readonly SemaphoreSlim gate = new(1, 1);
    private DownloadRoutePolicy? policy;
    private EntityTagHeaderValue? etag;
    private DateTimeOffset? modified;
    private long received;
    private TimeSpan initialAge;
    private TimeSpan lifetime;
    private bool revalidate;
    private CacheControlHeaderValue? cacheControl;
    /// <summary>
    /// Starts at -1, which no epoch from DownloadRouteState.Network matches, since that counter
    /// starts at 0 and only increments, so the first call always fetches.
    /// </summary>
    private long network = -1;

    internal async Task<DownloadRoutePolicy?> Get(HttpClient http, long epoch, TimeProvider clock, CancellationToken cancel)
    {
        // Waited before try, so a cancelled wait never releases a gate it did not take.
        await gate.WaitAsync(cancel);
        // Parse and format errors below return null and keep the previous cache. HTTP or IO errors
        // return the cached policy, marked for revalidation, only when it belongs to this epoch;
        // otherwise they propagate.
        try
        {
            var now = clock.GetTimestamp();
            // Age is time since receipt plus the server's Age header. Without a pending
            // revalidation the copy is served while that age is within the lifetime; max-stale
            // with a limit extends that by the limit even when revalidation is pending. With
            // lifetime 300 s, Age 60 s and 200 s elapsed, 260 ≤ 300 serves the cache.
            if (policy is not null && network == epoch &&
                    (!revalidate && clock.GetElapsedTime(received, now) + initialAge <= lifetime ||
                        cacheControl is { MaxStale: true, MaxStaleLimit: not null } &&
                            clock.GetElapsedTime(received, now) + initialAge <=
                            lifetime + cacheControl.MaxStaleLimit.Value))
                return policy;
            using var request = new HttpRequestMessage(HttpMethod.Get, DownloadRoutes.PolicyUri);
            if (etag is not null) request.Headers.IfNoneMatch.Add(etag);
            if (modified is not null) request.Headers.IfModifiedSince = modified;
            request.Options.Set(DownloadPlan.ArtifactOption, DownloadArtifact.Plan);
            using var response = await http.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancel);
            var age = response.Headers.Age ?? TimeSpan.Zero;
            // A 304 keeps the cached policy and ETag, refreshes cache control, Date and lifetime,
            // and restarts the age clock.
            if (response.StatusCode == HttpStatusCode.NotModified && policy is not null)
            {
                cacheControl = response.Headers.CacheControl ?? cacheControl;
                modified = response.Headers.Date ?? modified;
                lifetime = RoutePolicyValue.FreshLifetime(response.Headers.CacheControl) ??
                    RoutePolicyValue.FreshLifetime(cacheControl) ??
                    RoutePolicyValue.FreshLifetime(DownloadPlan.Parse(policy.Digest)) ?? TimeSpan.Zero;
                received = now;
                initialAge = age;
                network = epoch;
                revalidate = false;
                return policy;
            }
            // A new body needs 200, a strong ETag and a Date. A missing Content-Length passes this
            // test, but a present one must lie between 1 and MaximumPolicy.
            if (response.StatusCode != HttpStatusCode.OK || response.Content.Headers.ContentLength is < 1 or >
                    DownloadRoutes.MaximumPolicy || response.Headers.ETag is not { IsWeak: false } ||
                    response.Headers.Date is null)
                return null;
            var bytes = await response.Content.ReadAsByteArrayAsync(cancel);
            // Re-checks the size after reading, which covers bodies sent without Content-Length.
            if (bytes.Length > DownloadRoutes.MaximumPolicy ||
                response.Content.Headers.ContentLength is { } expected && bytes.Length != expected) return null;
            // Cache fields change only after parsing succeeds, so an invalid body leaves the
            // earlier state intact.
            policy = DownloadRoutePolicy.Parse(bytes);
            cacheControl = response.Headers.CacheControl;
            etag = response.Headers.ETag;
            modified = response.Headers.Date;
            lifetime = RoutePolicyValue.FreshLifetime(response.Headers.CacheControl) ??
                RoutePolicyValue.FreshLifetime(DownloadPlan.Parse(policy.Digest)) ?? TimeSpan.Zero;
            received = now;
            initialAge = age;
            network = epoch;
            revalidate = false;
            return policy;
        }
        catch (JsonException) { return null; }
        catch (InvalidDataException) { return null; }
        catch (ArithmeticException) { return null; }
        catch (UriFormatException) { return null; }
        catch (HttpRequestException) when (policy is not null && network == epoch) { revalidate = true; return policy; }
        catch (IOException) when (policy is not null && network == epoch) { revalidate = true; return policy; }
        finally { gate.Release(); }
    }
}
