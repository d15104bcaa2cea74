using System.Security.Cryptography;
using System.Text;

namespace DorvoZa.Utility;

/// <summary>
/// AES for the host URL a login carries in its session token (claim "host"): base64 of a random IV followed by
/// the AES-256-CBC cipher text, keyed by the SHA-256 of <see cref="Secret"/> (setting GameAddon:HostKey).
/// </summary>
public static class HashUtility
{
    public static string Secret { get; set; } = "";

    public static string EncryptStringAES(string plainText)
    {
        using var aes = Create();
        aes.GenerateIV();
        var cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), aes.IV);
        return Convert.ToBase64String([.. aes.IV, .. cipher]);
    }

    public static string DecryptStringAES(string cipherText)
    {
        var bytes = Convert.FromBase64String(cipherText);
        using var aes = Create();
        return Encoding.UTF8.GetString(aes.DecryptCbc(bytes.AsSpan(16), bytes.AsSpan(0, 16)));
    }

    private static Aes Create()
    {
        if (string.IsNullOrEmpty(Secret)) throw new InvalidOperationException("No host key is set (GameAddon:HostKey)");
        var aes = Aes.Create();
        aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(Secret));
        return aes;
    }
}
