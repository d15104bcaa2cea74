/*
 * Creates a new 2048-bit RSA key pair and returns both halves as PKCS#1 PEM text; the key object
 * is disposed once both are exported.
 */
using System.Security.Cryptography;

namespace DorvoZa.Identity.Services;

public static class KeyMaterialGenerator
{
    public static (string PrivatePem, string PublicPem) GenerateRsaKeyPairPem()
    {
        using var rsa = RSA.Create(2048);
        var privatePem = rsa.ExportRSAPrivateKeyPem();
        var publicPem = rsa.ExportRSAPublicKeyPem();
        return (privatePem, publicPem);
    }
}
