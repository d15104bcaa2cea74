// Stand-in for the SecretsManager library (namespace SecretsManager, class SecretsManager) that
// KeyValidationKit stores imported public keys in. The library is not on NuGet; this keeps each
// secret in memory, encrypted with AES-GCM under a key derived from the given password.
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace SecretsManager;

public class SecretsManager
{
    private readonly Dictionary<string, byte[]> _secrets = new();

    public void StorePassword(string name, string secret, SecureString password)
    {
        var salt = RandomNumberGenerator.GetBytes(16);
        var nonce = RandomNumberGenerator.GetBytes(12);
        var key = Rfc2898DeriveBytes.Pbkdf2(ReadPassword(password), salt, 100_000, HashAlgorithmName.SHA256, 32);
        var plain = Encoding.UTF8.GetBytes(secret);
        var cipher = new byte[plain.Length];
        var tag = new byte[16];
        using (var aes = new AesGcm(key, tag.Length))
            aes.Encrypt(nonce, plain, cipher, tag);
        _secrets[name] = [.. salt, .. nonce, .. tag, .. cipher];
    }

    private static string ReadPassword(SecureString password)
    {
        var ptr = Marshal.SecureStringToGlobalAllocUnicode(password);
        try { return Marshal.PtrToStringUni(ptr) ?? string.Empty; }
        finally { Marshal.ZeroFreeGlobalAllocUnicode(ptr); }
    }
}
