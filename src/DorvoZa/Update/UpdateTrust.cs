using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using DorvoZa.Identity;
using NetSparkleUpdater.Enums;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;

namespace DorvoZa.Update;

/// <summary>
/// The update trust anchor: the Ed25519 key (as SPKI) that signs feeds, release indexes and packages,
/// its key id and channel, read from the embedded <c>DorvoZa.Update.Trust</c> document. A document
/// without a key is accepted, and then every signature check refuses.
/// </summary>
internal sealed class UpdateTrust
{
    internal static readonly Encoding Utf8 = new UTF8Encoding(false, true);
    /// <summary>
    /// The signed update feed the engine checks.
    /// </summary>
    internal static readonly Uri Entry = new("https://update.dorvoza.example/client/feed.json");

    private VerifiedUpdateFeed? served;

    internal byte[] Spki { get; private init; } = [];
    internal string KeyId { get; private init; } = "";
    internal string Channel { get; private init; } = "";
    internal bool GitHubReleases { get; private init; }
    internal bool AllowUnsigned { get; private init; }
    internal byte[]? PublisherNotaryPolicyRootExpectation { get; private init; }

    internal static UpdateTrust Load(Stream input)
    {
        using JsonDocument document = JsonDocument.Parse(input);
        JsonElement root = document.RootElement;
        ReleaseJson.ClosedDocument(root, "keyId", "channel", "spki", "gitHubReleases", "allowUnsigned", "policyRoot");
        return new UpdateTrust
        {
            KeyId = root.GetProperty("keyId").GetString() ?? "",
            Channel = root.GetProperty("channel").GetString() ?? "",
            Spki = Convert.FromBase64String(root.GetProperty("spki").GetString() ?? ""),
            GitHubReleases = root.GetProperty("gitHubReleases").GetBoolean(),
            AllowUnsigned = root.GetProperty("allowUnsigned").GetBoolean(),
            PublisherNotaryPolicyRootExpectation = root.GetProperty("policyRoot").GetString() is { } policyRoot ? Convert.FromBase64String(policyRoot) : null,
        };
    }

    internal static UpdateTrust Embedded()
    {
        using Stream policyStream = typeof(UpdateTrust).Assembly.GetManifestResourceStream("DorvoZa.Update.Trust") ?? throw new InvalidDataException("Missing embedded update policy");
        return Load(policyStream);
    }

    /// <summary>
    /// Parses a dotted version; anything else (also empty text) is refused.
    /// </summary>
    internal static System.Version Version(string text) =>
        System.Version.TryParse(text, out System.Version? version) ? version : throw new InvalidDataException("Invalid version");

    /// <summary>
    /// Unix seconds; the window must be well formed and hold now.
    /// </summary>
    internal static void Fresh(long issuedAt, long expiresAt, DateTimeOffset now)
    {
        long seconds = now.ToUnixTimeSeconds();
        if (issuedAt >= expiresAt || seconds < issuedAt || seconds >= expiresAt)
            throw new InvalidDataException("Update feed is not fresh");
    }

    /// <summary>
    /// An absolute HTTPS address without user info or fragment whose canonical form is exactly the
    /// text given; null otherwise.
    /// </summary>
    internal static Uri? ExactHttps(string? text) =>
        Uri.TryCreate(text, UriKind.Absolute, out Uri? uri) && uri.Scheme == Uri.UriSchemeHttps && uri.UserInfo.Length == 0 &&
            uri.Fragment.Length == 0 && uri.AbsoluteUri == text ? uri : null;

    internal static long? PositiveSize(JsonElement value) =>
        value.ValueKind == JsonValueKind.Number && value.TryGetInt64(out long size) && size > 0 ? size : null;

    /// <summary>
    /// Checks the signed feed through the update engine and returns its newest release above the
    /// installed image's version, or null when there is none.
    /// </summary>
    internal async Task<UpdateRelease?> GetLatestAsync(string installedImage, CancellationToken cancel, UpdateMetadata? transport = null, Func<uint>? windowsBuild = null)
    {
        using UpdateEngine engine = new(installedImage, this, windowsBuild ?? NativeUpdateOs.SupportedBuild, transport);
        var (status, _, item) = await engine.CheckForUpdatesQuietly().WaitAsync(cancel).ConfigureAwait(false);
        if (status == UpdateAvailability.CouldNotDetermine)
            throw new HttpRequestException("The update feed could not be read");
        served = engine.Verified;
        return status == UpdateAvailability.UpdateAvailable ? served?.Releases.First(release => ReferenceEquals(release.Native, item)) : null;
    }

    /// <summary>
    /// True when the feed last verified by GetLatestAsync lists this release.
    /// </summary>
    internal bool ManifestServes(UpdateRelease release, CancellationToken cancel) =>
        served is { } feed && feed.Releases.Contains(release);
}

internal static class UpdateTransparency
{
    private static readonly byte[] Ed25519SpkiPrefix = Convert.FromHexString("302a300506032b6570032100");

    internal static bool ValidEd25519SpkiPublicKey(byte[] spki) =>
        spki is { Length: 44 } && spki.AsSpan(0, 12).SequenceEqual(Ed25519SpkiPrefix);

    /// <summary>
    /// Verifies a Base64 Ed25519 signature over data with the key embedded in the SPKI.
    /// </summary>
    internal static bool VerifyEmbeddedEd25519(byte[] spki, string? signature, byte[] data)
    {
        if (!ValidEd25519SpkiPublicKey(spki) || signature is null)
            return false;
        byte[] raw;
        try { raw = CanonicalEd25519.DecodeBase64(signature, 64, true); }
        catch (FormatException) { return false; }
        Ed25519Signer verifier = new();
        verifier.Init(false, new Ed25519PublicKeyParameters(spki, 12));
        verifier.BlockUpdate(data, 0, data.Length);
        return verifier.VerifySignature(raw);
    }
}

internal static class CanonicalEd25519
{
    /// <summary>
    /// Decodes Base64 of exactly length bytes in its one canonical spelling; a sidecar file may end in
    /// one newline.
    /// </summary>
    internal static byte[] DecodeBase64(string text, int length, bool sidecar)
    {
        if (sidecar)
            text = text.EndsWith("\r\n", StringComparison.Ordinal) ? text[..^2] : text.EndsWith('\n') ? text[..^1] : text;
        byte[] bytes = Convert.FromBase64String(text);
        if (bytes.Length != length || Convert.ToBase64String(bytes) != text)
            throw new FormatException("Signature is not canonical Base64");
        return bytes;
    }
}

internal static class ReleaseJson
{
    /// <summary>
    /// The value must be an object holding exactly these fields, each once.
    /// </summary>
    internal static void ClosedDocument(JsonElement value, params string[] fields)
    {
        if (value.ValueKind != JsonValueKind.Object)
            throw new InvalidDataException("Expected a JSON object");
        string[] names = value.EnumerateObject().Select(property => property.Name).ToArray();
        if (names.Length != fields.Length || names.Distinct(StringComparer.Ordinal).Count() != names.Length ||
            !names.All(name => fields.Contains(name, StringComparer.Ordinal)))
            throw new InvalidDataException("Unexpected JSON fields");
    }

    internal static long Integer(JsonElement value, string name, long minimum = 0)
    {
        JsonElement item = value.GetProperty(name);
        if (item.ValueKind != JsonValueKind.Number || !item.TryGetInt64(out long number) || number < minimum)
            throw new InvalidDataException($"Invalid {name}");
        return number;
    }
}

internal static class SignedReleaseIndex
{
    internal const string Schema = "dorvoza-release-index-v1";

    /// <summary>
    /// The signature covers the exact index bytes; only then are they parsed.
    /// </summary>
    internal static JsonDocument Verify(byte[] bytes, string signature, UpdateTrust trust)
    {
        if (!UpdateTransparency.VerifyEmbeddedEd25519(trust.Spki, signature, bytes))
            throw new InvalidDataException("Release index signature is invalid");
        return JsonDocument.Parse(bytes);
    }

    internal static void Closed(JsonElement root, params string[] fields) => ReleaseJson.ClosedDocument(root, fields);

    internal static string Read(JsonElement root, string name) =>
        root.GetProperty(name).GetString() is { Length: > 0 } text ? text : throw new InvalidDataException($"Invalid {name}");

    /// <summary>
    /// Schema, purpose, platform, channel and key id must all be this trust's; a selected version must
    /// be the index's version.
    /// </summary>
    internal static System.Version RequireIdentity(JsonElement root, string purpose, UpdateTrust trust, System.Version? selected)
    {
        if (Read(root, "schema") != Schema || Read(root, "purpose") != purpose || Read(root, "platform") != UpdateSecurity.Platform ||
            Read(root, "channel") != trust.Channel || Read(root, "keyId") != trust.KeyId)
            throw new InvalidDataException("Release index identity mismatch");
        System.Version version = UpdateTrust.Version(Read(root, "version"));
        if (selected is not null && version != selected)
            throw new InvalidDataException("Release index is not the selected version");
        return version;
    }

    internal static void VerifyArchiveSignature(UpdateTrust trust, string archiveSha256, string packageSignature)
    {
        if (!new UpdateSignature(trust.Spki).VerifyExpectedDigest(packageSignature, archiveSha256))
            throw new InvalidDataException("Package signature is invalid");
    }
}

internal sealed partial class UpdateSignature
{
    internal static byte[] Digest(Stream stream) => SHA256.HashData(stream);

    /// <summary>
    /// The expected digest is 64 lowercase hex characters; the signature covers its 32 bytes.
    /// </summary>
    internal static bool VerifyExpectedDigest(byte[] spki, string? signature, string expectedDigest) =>
        expectedDigest.Length == 64 && expectedDigest.All(char.IsAsciiHexDigitLower) &&
            UpdateTransparency.VerifyEmbeddedEd25519(spki, signature, Convert.FromHexString(expectedDigest));
}
