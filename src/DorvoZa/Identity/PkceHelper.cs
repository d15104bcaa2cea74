/*
 * Derives PKCE values: a verifier hashed from two path strings, and an S256 challenge hashed from
 * a verifier, both as unpadded base64url, so the same roots always give the same pair.
 */
using System.Security.Cryptography;

namespace DorvoZa.Identity;

public static partial class PkceHelper
{
    /// <summary>
    /// Derives a PKCE verifier deterministically from the given player-data roots.
    /// </summary>
    public static string CreateVerifierFromRoots(string authoritativeLayerPath, string activationRoot)
    {
        // The NUL separator keeps ("ab","c") and ("a","bc") from hashing alike.
        var bytes = System.Text.Encoding.UTF8.GetBytes(authoritativeLayerPath + "\0" + activationRoot);
        var hash = SHA256.HashData(bytes);
        // A 32-byte hash encodes to 43 characters once the single '=' pad is trimmed.
        return Convert.ToBase64String(hash)
            .TrimEnd('=')
            .Replace('+', '-')
            .Replace('/', '_');
    }

    public static string CreateCodeChallenge(string verifier)
    {
        var bytes = SHA256.HashData(System.Text.Encoding.ASCII.GetBytes(verifier));
        return Convert.ToBase64String(bytes)
            .TrimEnd('=')
            .Replace('+', '-')
            .Replace('/', '_');
    }
}
