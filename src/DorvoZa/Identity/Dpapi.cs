/*
 * Turns a string into base64 text protected by Windows DPAPI for the current user, and reverses
 * it. Both directions return null rather than throwing when the platform is not Windows or the
 * protect call fails.
 */
using System.Security.Cryptography;
using System.Text;

namespace DorvoZa.Identity;

/// <summary>
/// Best-effort wrapper around ProtectedData for storing refresh tokens.
/// Returns null on non-Windows platforms or when protection fails.
/// </summary>
public static class Dpapi
{
    public static string? Encrypt(string plaintext)
    {
        // Null or empty input comes back unchanged, so Encrypt("") gives "" while Decrypt("")
        // gives null.
        if (string.IsNullOrEmpty(plaintext)) return plaintext;
        try
        {
            var bytes = Encoding.UTF8.GetBytes(plaintext);
            // ProtectedData is Windows-only.
            if (OperatingSystem.IsWindows())
                return Convert.ToBase64String(
                    System.Security.Cryptography.ProtectedData.Protect(bytes, null, DataProtectionScope.CurrentUser));
            return null;
        }
        catch { return null; }
    }

    public static string? Decrypt(string ciphertext)
    {
        if (string.IsNullOrEmpty(ciphertext)) return null;
        try
        {
            if (OperatingSystem.IsWindows())
            {
                var bytes = Convert.FromBase64String(ciphertext);
                // CurrentUser scope means only the same Windows account can unprotect the value.
                var plain = System.Security.Cryptography.ProtectedData.Unprotect(bytes, null, DataProtectionScope.CurrentUser);
                return Encoding.UTF8.GetString(plain);
            }
            return null;
        }
        catch { return null; }
    }
}
