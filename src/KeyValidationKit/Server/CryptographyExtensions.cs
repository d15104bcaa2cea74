/*
 * Decodes a base64 public key, imports it as SubjectPublicKeyInfo into an RSA key, and passes the
 * imported bytes re-encoded to secrets.StorePassword under key_id, together with Env.Password
 * copied into a SecureString.
 */
using System.Security;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;

namespace KeyValidationKit.Server;

[JsonSerializable(typeof(PubKeyResponse))]internal partial class PubKeyJsonContext : JsonSerializerContext;

public static class CryptographyExtensions
{
    private static readonly JsonSerializerOptions _jsonOptions = new()
    {
        PropertyNameCaseInsensitive = true,
        TypeInfoResolver = PubKeyJsonContext.Default
    };

    public static void ExportPublicKey(SecretsManager.SecretsManager secrets, string key_id, string pub_key)
    {
        var rsa = RSA.Create(3072);
        // Throws FormatException if pub_key is not valid base64.
        var pkcs8Bytes = Convert.FromBase64String(pub_key);

        // Throws CryptographicException if the bytes are not a SubjectPublicKeyInfo structure.
        // bytesRead reports how many bytes the import consumed.
        rsa.ImportSubjectPublicKeyInfo(pkcs8Bytes, out var bytesRead);
        var securePassword = new SecureString();
        Array.ForEach(Env.Password.ToCharArray(), securePassword.AppendChar);

        var secret = JsonWebKeyConverter.ConvertFromRSASecurityKey(new RsaSecurityKey(rsa));
        var key = JsonWebKeyConverter.ConvertFromSecurityKey(new RsaSecurityKey(rsa));

        // The slice keeps only the consumed bytes. For example, 300 decoded bytes of which 294
        // were read stores 294, dropping trailing data.
        secrets.StorePassword(key_id, Convert.ToBase64String(pkcs8Bytes[..bytesRead]), securePassword);
    }

    public static RSA GetToken(SecretsManager.SecretsManager secrets, string key_id)
    {
        RSA rsa = RSA.Create(3072);
        return rsa;
    }
}
