/*
 * Turns a verifier into a challenge: the SHA-256 hash of its UTF-8 bytes, encoded as base64url
 * without padding.
 */
using System.Security.Cryptography;
using System.Text;

namespace DorvoZa.Identity.AuthenticationHelpers;
public static class PKCE
{
    public static string CreateCodeChallenge(string codeVerifier)
    {
        var dig = SHA256.HashData(Encoding.UTF8.GetBytes(codeVerifier));
        var base64 = Convert.ToBase64String(dig);
        // The 32-byte digest encodes to 44 characters ending in one '=', so the first piece holds
        // the 43 real characters.
        var split = base64.Split('=');
        
        string returnValue = split[0];
        returnValue = returnValue.Replace('+', '-');
        returnValue = returnValue.Replace('/', '_');

        return returnValue;
    }
}
