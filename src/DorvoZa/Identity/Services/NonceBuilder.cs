using System.Security.Cryptography;

namespace DorvoZa.Identity.Services;

/// <summary>
/// The raw nonce of this process; the identity token is expected to carry its SHA-256, base64url-encoded.
/// </summary>
public static class NonceBuilder
{
    private static readonly string Nonce = System.Buffers.Text.Base64Url.EncodeToString(RandomNumberGenerator.GetBytes(32));

    public static string GetNonce() => Nonce;
}
