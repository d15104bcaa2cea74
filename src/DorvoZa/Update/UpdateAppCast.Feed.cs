using System.Security.Cryptography;
using System.Text.Json;
using NetSparkleUpdater;
using NetSparkleUpdater.Enums;
using NetSparkleUpdater.Interfaces;

namespace DorvoZa.Update;

internal sealed partial class VerifiedAppCast
{
    internal const string Schema = "dorvoza-update-feed-v1";

    /// <summary>
    /// The text must be exactly the feed bytes the metadata captured, and those bytes must carry the
    /// trust key's signature; only then is the feed read and kept as <see cref="Feed"/>.
    /// </summary>
    public AppCast DeserializeAppCast(string text)
    {
        byte[] bytes = metadata.FeedBytes ?? throw new InvalidDataException("No captured update feed");
        if (!UpdateTrust.Utf8.GetBytes(text).AsSpan().SequenceEqual(bytes))
            throw new InvalidDataException("Update feed text is not the captured feed");
        if (new UpdateSignature(trust.Spki).VerifySignature(metadata.Signature, bytes) != ValidationResult.Valid)
            throw new InvalidDataException("Update feed signature is invalid");
        using JsonDocument document = JsonDocument.Parse(bytes);
        JsonElement root = document.RootElement;
        ReleaseJson.ClosedDocument(root, "schema", "keyId", "sequence", "issuedAt", "expiresAt", "releases");
        if (root.GetProperty("schema").GetString() != Schema || root.GetProperty("keyId").GetString() != trust.KeyId)
            throw new InvalidDataException("Update feed is not for this trust");
        UpdateRelease[] releases = root.GetProperty("releases").EnumerateArray().Select(Release).ToArray();
        uint build = windowsBuild();
        AppCast native = new() { Items = releases.Where(release => release.MinimumWindowsBuild <= build).Select(release => release.Native).ToList() };
        VerifiedUpdateFeed feed = new((ulong)ReleaseJson.Integer(root, "sequence"), ReleaseJson.Integer(root, "issuedAt"),
            ReleaseJson.Integer(root, "expiresAt"), Convert.ToHexStringLower(SHA256.HashData(bytes)), native, releases);
        feed.Revalidate(DateTimeOffset.UtcNow, build);
        Feed = feed;
        return native;
    }

    private static UpdateRelease Release(JsonElement row)
    {
        ReleaseJson.ClosedDocument(row, "version", "url", "signature", "size", "releaseId", "sha256", "nativeEnvelopeSha256",
            "compatibilityId", "expandedBytes", "minimumWindowsBuild", "sourceUrl", "archiveUrl", "nodeSha256", "appSha256", "dkmsSha256");
        string Text(string name) => SignedReleaseIndex.Read(row, name);
        return new UpdateRelease(new AppCastItem
            {
                Version = UpdateTrust.Version(Text("version")).ToString(),
                DownloadLink = (UpdateTrust.ExactHttps(Text("url")) ?? throw new InvalidDataException("Invalid release address")).AbsoluteUri,
                DownloadSignature = Text("signature"),
                UpdateSize = ReleaseJson.Integer(row, "size", 1),
            }, Text("releaseId"), UpdateSecurity.Hex(row.GetProperty("sha256"), "sha256"),
            UpdateSecurity.Hex(row.GetProperty("nativeEnvelopeSha256"), "nativeEnvelopeSha256"), Text("compatibilityId"),
            ReleaseJson.Integer(row, "expandedBytes", 1), checked((uint)ReleaseJson.Integer(row, "minimumWindowsBuild")))
        {
            SourceUrl = Text("sourceUrl"),
            ArchiveUrl = Text("archiveUrl"),
            NodeSha256 = UpdateSecurity.Hex(row.GetProperty("nodeSha256"), "nodeSha256"),
            AppSha256 = UpdateSecurity.Hex(row.GetProperty("appSha256"), "appSha256"),
            DkmsSha256 = UpdateSecurity.Hex(row.GetProperty("dkmsSha256"), "dkmsSha256"),
        };
    }
}

internal sealed partial record UpdateRelease
{
    internal System.Version Version => UpdateTrust.Version(Native.Version);
    internal string? SourceUrl { get; init; }
    internal string? ArchiveUrl { get; init; }
    internal string? NodeSha256 { get; init; }
    internal string? AppSha256 { get; init; }
    internal string? DkmsSha256 { get; init; }
}

internal sealed record ReleaseChanges(System.Version Version);

internal sealed record SetupIdentity;

/// <summary>
/// Downloads the update feed and its signature sidecar (the feed address plus ".signature") and keeps
/// both, so the feed reader checks exactly the bytes that were fetched.
/// </summary>
internal sealed class UpdateMetadata(HttpClient? http) : IAppCastDataDownloader, IDisposable
{
    private readonly HttpClient client = http ?? new HttpClient();
    private readonly bool owned = http is null;

    internal byte[]? FeedBytes { get; private set; }
    internal string? Signature { get; private set; }

    public async Task<string> DownloadAndGetAppCastDataAsync(string url)
    {
        FeedBytes = null;
        Signature = null;
        byte[] feed = await client.GetByteArrayAsync(url).ConfigureAwait(false);
        string signature = await client.GetStringAsync(url + ".signature").ConfigureAwait(false);
        FeedBytes = feed;
        Signature = signature;
        return UpdateTrust.Utf8.GetString(feed);
    }

    public void Dispose()
    {
        if (owned)
            client.Dispose();
    }
}
