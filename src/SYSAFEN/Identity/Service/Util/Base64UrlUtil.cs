/*
 * Converts between Base64Url text and plain strings or bytes, and makes random code verifiers by
 * running 32 random bytes through Base64UrlEncode.
 */
using System;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace SYSAFEN.Identity.Service.Util;

public static class Base64UrlUtil
{
    public static string Base64UrlDecode(string encoded)
    {
        string s = encoded;
        s = s.Replace('-', '+');
        s = s.Replace('_', '/');
        // Padding is restored from the length mod 4: for example, a 3-character input gains one
        // "=" and a 2-character input gains two, while a remainder of 1 cannot be valid Base64 and
        // throws.
        switch (s.Length % 4)
        {
            case 0: break;
            case 2: s += "=="; break;
            case 3: s += "="; break;
            default:
                throw new ArgumentOutOfRangeException(nameof(encoded));
        }

        return Encoding.UTF8.GetString(Convert.FromBase64String(s));
    }

    public static string Base64UrlEncode(byte[] bytes)
    {
        var s = Convert.ToBase64String(bytes).Replace('+', '-').Replace('/', '_').TrimEnd('=');
        return WebUtility.UrlEncode(s);
    }

    public static string CreateCodeVerifier()
    {
        // 32 bytes give 44 Base64 characters, including one "=", so the verifier is 43 characters
        // long once the padding is trimmed.
        var codeVerifierBytes = RandomNumberGenerator.GetBytes(32);

        return Base64UrlEncode(codeVerifierBytes);
    }
}
