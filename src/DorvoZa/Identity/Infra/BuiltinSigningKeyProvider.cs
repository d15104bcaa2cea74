using System.Security.Cryptography;

namespace DorvoZa.Identity.Infra;

/// <summary>
/// Holds the server's signing keys; an RSA key loaded from outside (RsaKeyMaterialLoader) turns RSA on.
/// </summary>
public sealed class BuiltinSigningKeyProvider
{
    /// <summary>The external RSA key, or null while RSA is off.</summary>
    public BuiltinKeyMaterial? ExternalRsa { get; private set; }

    public void SetExternalRsa(BuiltinKeyMaterial material) => ExternalRsa = material;
}

/// <summary>An RSA private key read from a PKCS#8 PEM.</summary>
public sealed record BuiltinKeyMaterial(RSA Rsa)
{
    /// <summary>Reads a "BEGIN PRIVATE KEY" (PKCS#8) PEM; anything else throws CryptographicException.</summary>
    public static BuiltinKeyMaterial FromPem(string pem)
    {
        if (!PemEncoding.TryFind(pem, out var fields) || pem[fields.Label] != "PRIVATE KEY")
            throw new CryptographicException("Not a PKCS#8 PEM (BEGIN PRIVATE KEY).");
        var rsa = RSA.Create();
        rsa.ImportPkcs8PrivateKey(Convert.FromBase64String(pem[fields.Base64Data]), out _);
        return new BuiltinKeyMaterial(rsa);
    }
}
