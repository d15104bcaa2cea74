using System.Security.Cryptography;
using System.Text;

namespace DorvoZa.Identity
{
    /// <summary>
    /// Provides PKCE (Proof Key for Code Exchange) utilities for OAuth authorization flows.
    /// </summary>
    public partial class Interactive
    {
        /// <summary>
        /// Generates a CSRF protection state value for OAuth flows.
        /// </summary>
        /// <returns>A 32-character random state string.</returns>
        private string CreateState()
        {
            return CreateCodeVerifier().Substring(0, 32);
        }
        /// <summary>
        /// Generates a cryptographically random PKCE code verifier.
        /// </summary>
        /// <returns>An 86-character random code verifier string.</returns>
         private string CreateCodeVerifier()
        {
            byte[] randomBytes = new byte[64];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(randomBytes);
            }
            return Convert.ToBase64String(randomBytes)
                .Replace("+", "-")
                .Replace("/", "_")
                .Replace("=", "");
        }
        /// <summary>
        /// Derives the PKCE code challenge from a code verifier using SHA-256.
        /// </summary>
        /// <param name="codeVerifier">The code verifier string.</param>
        /// <returns>A URL-safe Base64-encoded SHA-256 hash (code challenge).</returns>
        private string CreateCodeChallenge(string codeVerifier)
        {
            using (SHA256 sha256 = SHA256.Create())
            {
                byte[] bytes = Encoding.UTF8.GetBytes(codeVerifier);
                byte[] hash = sha256.ComputeHash(bytes);

                return Convert.ToBase64String(hash)
                    .Replace("+", "-")
                    .Replace("/", "_")
                    .Replace("=", "");
            }
        }
    }

}
