using System.Security.Cryptography;
using System.Text;

namespace DorvoZa.Identity.Configuration;

/// <summary>
/// The pre-shared key (32 bytes, Base64 in DorvoZa.psk) that signs requests between the identity
/// authority and the DorvoZa VPN peers. Signature: HMAC-SHA256 over
/// "METHOD\npath\nnonce\ntimestamp\nhex(SHA-256(body))", Base64.
/// </summary>
public static class DorvoZaPsk
{
    public const string NonceHeader = "X-DorvoZa-Nonce";
    public const string TimestampHeader = "X-DorvoZa-Timestamp";
    public const string SignatureHeader = "X-DorvoZa-Signature";
    private const int KeyLength = 32;

    public static string DefaultPath => Path.Combine(AppPaths.ConfigDir, "DorvoZa.psk");

    /// <summary>
    /// Loads the key at path; the authority makes a new random key there when no file exists.
    /// False (with the reason) for an unreadable or malformed file.
    /// </summary>
    public static bool TryLoadOrInitializeAuthority(string path, out byte[]? keyMaterial, out string? error)
    {
        keyMaterial = null;
        try
        {
            if (!File.Exists(path))
            {
                var fresh = RandomNumberGenerator.GetBytes(KeyLength);
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path))!);
                File.WriteAllText(path, Convert.ToBase64String(fresh));
                keyMaterial = fresh;
                error = null;
                return true;
            }

            var key = Convert.FromBase64String(File.ReadAllText(path).Trim());
            if (key.Length != KeyLength)
            {
                error = $"key in {path} is {key.Length} bytes, expected {KeyLength}";
                return false;
            }
            keyMaterial = key;
            error = null;
            return true;
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or FormatException)
        {
            error = ex.Message;
            return false;
        }
    }

    public static string GenerateNonce() => Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();

    /// <summary>Unix time in seconds.</summary>
    public static long NowTimestamp() => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

    public static bool BuildRequestSignature(byte[] keyMaterial, string method, Uri path, string nonce, long timestamp, string? body,
        out string nonceHeader, out string timestampHeader, out string signatureHeader, out string? error)
    {
        nonceHeader = nonce;
        timestampHeader = timestamp.ToString(System.Globalization.CultureInfo.InvariantCulture);
        signatureHeader = "";
        if (keyMaterial is not { Length: KeyLength }) { error = "key must be 32 bytes"; return false; }
        if (path.IsAbsoluteUri) { error = "path must be relative"; return false; }
        if (string.IsNullOrEmpty(nonce)) { error = "nonce is empty"; return false; }

        var bodyHash = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(body ?? ""))).ToLowerInvariant();
        var canonical = $"{method.ToUpperInvariant()}\n{path.OriginalString}\n{nonce}\n{timestampHeader}\n{bodyHash}";
        signatureHeader = Convert.ToBase64String(HMACSHA256.HashData(keyMaterial, Encoding.UTF8.GetBytes(canonical)));
        error = null;
        return true;
    }
}

/// <summary>Where a VPN client's probe server answers (reached over the /30 tunnel).</summary>
public static class ProbeServerConstants
{
    public static int ProbeServerPort { get; set; } = 47010;
    public const string UsedByPath = "/myLanIp";
}
