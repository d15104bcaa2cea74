using Duende.IdentityModel.Client;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text.Json;

namespace DorvoZa.Identity
{
    /// <summary>
    /// Obtains and refreshes backend access tokens via Keycloak (OpenID Connect).
    ///
    /// Flow:
    ///  - On first run the browser opens the Keycloak login page; the user authenticates
    ///    with their backend credentials (email + password) and a PKCE authorization
    ///    code is exchanged for an initial access + refresh token pair.
    ///  - Subsequent calls to <see cref="GetToken"/> use a cached access token when still
    ///    valid, falling back to a silent refresh-token grant (no browser).
    ///  - If no refresh token is available, the login browser window opens automatically via
    ///    <see cref="Interactive.InitSelection"/>.
    /// </summary>


    public class TokenIdentity
    {
        private Token acessToken = new Token();
        public TokenIdentity()
        {
            this.acessToken.LoadTokenCache();
        }
        /// <summary>
        /// Returns a valid backend access token.
        /// Uses the cached token when still valid (>= 1 minute left), refreshes silently
        /// via the refresh token when expired, or opens the browser when no refresh token exists.
        /// </summary>
        public  async Task<string?> GetToken()
        {
            
            // 1. Valid cached token?
            if (!string.IsNullOrEmpty(this.acessToken.accessToken) && this.acessToken.expiresIn > 0)
            {
                Logger.Info("Access token still valid.");
                return this.acessToken.accessToken;
            }

            // 2. Silent refresh with stored refresh token
            if (Globals.Refresh_Token != null)
            {
                try
                {
                    (string accessToken, int expiresIn) = await Refresh.GetRefreshToken();
                    this.acessToken.SaveTokenCache(accessToken, expiresIn);
                    Logger.Info("Access token refreshed silently.");
                    return this.acessToken.accessToken;
                }
                catch (Exception ex)
                {
                    Logger.Error($"Silent refresh failed, opening browser: {ex.Message}");
                }
            }

            // 3. Initial login (or refresh failed) — open browser
            Logger.Info("No valid token available, opening browser for login...");
            Interactive interactive = new Interactive();
            int result = await interactive.InitSelection();

            if (result == 0)
            {
                Logger.Error("Login window closed/failure.");
                return null;
            }
            (string acess, int expires) = await interactive.GetAccessToken();
            this.acessToken.SaveTokenCache(acess, expires);
            return this.acessToken.accessToken;
        }

    }

  
}
