/*
 * Gives the trimmed result of LicenseFingerprint.Get as a cache key, with a null or blank
 * fingerprint becoming an empty string.
 */
using System.Security.Cryptography;

namespace DorvoZa.Services;

public static class LicenseStateCache
{
    public static string FingerprintCacheKey()
    {
        var fp = (LicenseFingerprint.Get() ?? string.Empty).Trim();
        return string.IsNullOrWhiteSpace(fp) ? "" : fp;
    }
}
