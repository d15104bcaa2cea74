using System.Security.Cryptography;
using System.Text;

namespace DorvoZa.Identity.Helpers;

/// <summary>
/// Verifies ECDSA P-256 / SHA-256 signatures with the license issuer's public key.
/// </summary>
public static class EcdsaVerifier
{
    /// <summary>
    /// The license issuer's public key (PEM). It is empty, so no signature verifies: every license
    /// file is refused.
    /// </summary>
    private static readonly string PublicKeyPem = string.Empty;

    public static bool VerifyWithPublicKey(string message, string signatureBase64)
    {
        if (string.IsNullOrEmpty(PublicKeyPem))
            return false;

        using var ecdsa = ECDsa.Create();
        ecdsa.ImportFromPem(PublicKeyPem);
        return ecdsa.VerifyData(Encoding.UTF8.GetBytes(message), Convert.FromBase64String(signatureBase64), HashAlgorithmName.SHA256);
    }
}
