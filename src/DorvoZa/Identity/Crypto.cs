/*
 * Builds unpadded URL-safe base64 strings from given bytes, from fresh random bytes, or from an
 * input's SHA-256 hash, and all three go through Base64Url.
 */
using System.Security.Cryptography;

namespace DorvoZa.Identity;

internal static class Crypto
{
    public static string Base64Url(byte[] bytes)
    {
        return Convert.ToBase64String(bytes)
            .TrimEnd('=')
            .Replace('+', '-')
            .Replace('/', '_');
    }

    public static string RandomBase64Url(int n)
    {
        var bytes = RandomNumberGenerator.GetBytes(n);
        // 16 bytes give 24 base64 characters, and stripping the two '=' leaves 22.
        return Base64Url(bytes);
    }

    public static string S256(string input)
    {
        using var sha = SHA256.Create();
        return Base64Url(sha.ComputeHash(System.Text.Encoding.ASCII.GetBytes(input)));
    }
}
