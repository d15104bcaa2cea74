using Microsoft.IdentityModel.Tokens;
using System.Security.Cryptography;

namespace DorvoZa.Identity.Infrastructure;

/// <summary>
/// 生成 AT 与 URT 的静态 RSA 密钥对。
/// 输出格式为 PKCS#8 Base64 的 (Public, Private) 字符串对。
/// </summary>
static public class CryptoHelper
{
    /// <summary>
    /// 生成 RSA 2048 密钥对，返回 PKCS#8 格式的 Base64 字符串。
    /// </summary>
    static public (string PublicKeyBase64, string PrivateKeyBase64) GenerateKeyPair()
    {
        using var rsa = RSA.Create(2048);
        var privateBytes = rsa.ExportPkcs8PrivateKey();
        // The public half is exported as SubjectPublicKeyInfo, which is the format LoadPublicKey
        // reads back.
        var publicBytes = rsa.ExportSubjectPublicKeyInfo();
        return (Convert.ToBase64String(publicBytes), Convert.ToBase64String(privateBytes));
    }

    /// <summary>
    /// 由 PKCS#8 私钥恢复 RSA 私钥对象（用于运行时加载）。
    /// </summary>
    static public RsaSecurityKey LoadPrivateKey(string privateKeyBase64)
    {
        // No using here: the returned RsaSecurityKey keeps this RSA instance and uses it for every
        // later signature, so disposing it would break the key.
        var rsa = RSA.Create();
        // Malformed Base64 throws FormatException, and bytes that are not a PKCS#8 private key
        // throw CryptographicException.
        rsa.ImportPkcs8PrivateKey(Convert.FromBase64String(privateKeyBase64), out _);
        return new RsaSecurityKey(rsa);
    }

    /// <summary>
    /// 由 SubjectPublicKeyInfo 公钥恢复 RSA 公钥对象（用于运行时加载）。
    /// </summary>
    static public RsaSecurityKey LoadPublicKey(string publicKeyBase64)
    {
        var rsa = RSA.Create();
        rsa.ImportSubjectPublicKeyInfo(Convert.FromBase64String(publicKeyBase64), out _);
        return new RsaSecurityKey(rsa);
    }
}
