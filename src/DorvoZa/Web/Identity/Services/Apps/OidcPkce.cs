/*
 * Builds a PKCE verifier and challenge pair. Thirty-two random bytes become the verifier, and the
 * challenge is the base64url-encoded SHA-256 hash of that verifier.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace DorvoZa.Web.Identity.Services.Apps
{
    public static class OidcPkce
    {
        public static (string Verifier, string Challenge) CreatePair()
        {
            // 43-128 chars
            var bytes = RandomNumberGenerator.GetBytes(32);
            string verifier = Base64Url(bytes);
            // The verifier is hashed as ASCII text, and base64url output is always ASCII.
            string challenge = Base64Url(SHA256.HashData(Encoding.ASCII.GetBytes(verifier)));
            return (verifier, challenge);
        }

        /// <summary>
        /// Removing padding and replacing '+' and '/' makes the result URL-safe; 32 bytes encode to
        /// 44 characters ending in one '=', which leaves 43.
        /// </summary>
        private static string Base64Url(byte[] b) =>
            Convert.ToBase64String(b).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        
    }
}
