using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Konscious.Security.Cryptography;

namespace DorvoZa.Identity.Security;

// The solving half of the proof-of-work nonce: the Argon2id seed and the
// proof over the request binding, as laid out at the top of Security.cs.
internal static partial class ClientNonce
{
    /// <summary>A new client per nonce attempt (see FetchAttemptAsync).</summary>
    private static HttpClient FreshClient() => new();

    /// <summary>
    /// secretPart = Argon2id(password = ASCII hex nonce, salt = UTF-8 "BBCV1-argon2-salt-v1" || raw nonce bytes).
    /// A nonce that is not hex throws <see cref="FormatException"/>.
    /// </summary>
    public static byte[] SolveChallenge(Challenge challenge)
    {
        var salt = Encoding.UTF8.GetBytes(ArgonSaltDomain).Concat(Convert.FromHexString(challenge.Nonce)).ToArray();
        using var argon = new Argon2id(Encoding.ASCII.GetBytes(challenge.Nonce))
        {
            Salt = salt,
            Iterations = (int)Iterations,
            MemorySize = (int)MemorySizeKiB,
            DegreeOfParallelism = (int)DegreeOfParallelism,
        };
        return argon.GetBytes(32);
    }

    /// <summary>SHA256(token) || ";" || method || ";" || path || ";" || SHA256(body).</summary>
    public static byte[] RequestBinding(string token, string method, string path, string body)
        => SHA256.HashData(Encoding.UTF8.GetBytes(token))
            .Concat(Encoding.UTF8.GetBytes($";{method};{path};"))
            .Concat(SHA256.HashData(Encoding.UTF8.GetBytes(body)))
            .ToArray();

    /// <summary>Lower-case hex of SHA-256(secretPart || "BBCV1-nonce-v1" || binding).</summary>
    public static string ComputeProof(byte[] binding, byte[] secretPart)
        => Convert.ToHexStringLower(SHA256.HashData(
            secretPart.Concat(Encoding.UTF8.GetBytes(ProofDomain)).Concat(binding).ToArray()));
}

/// <summary>How the compiled client fingerprint and the account hint go on the wire.</summary>
internal static class ClientFingerprintFormat
{
    public const string Header = "X-Client-Fingerprint";

    /// <summary>Lower-case hex SHA-256 of the Google ID token the request carries.</summary>
    public static string FingerprintForHint(string googleIdToken)
        => Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(googleIdToken)));
}

/// <summary>google-api-proxy speaks camelCase JSON.</summary>
internal static class JsonOptions
{
    public static readonly JsonSerializerOptions Default = new(JsonSerializerDefaults.Web);
}

/// <summary>
/// Tells the exchange's own rate-limit 401 (it carries a Retry-After) from a 401 that rejects the
/// Google token.
/// </summary>
internal static class SelfInflictedExchange401
{
    public static bool IsBackOff(HttpResponseMessage response) => response.Headers.RetryAfter is not null;
}
