/*
 * Runs an interactive OpenID Connect sign-in and sign-out against the given authority with the
 * Duende OidcClient. Each method builds its own client with the same authority, client ID, scope
 * and local redirect URIs on port 7890, so the two calls share no client state. LoginAsync copies
 * the library's login result into an AuthLoginResult and keeps the refresh token in a private
 * field.
 */
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;
using Microsoft.Extensions.Logging;
using System.IO.Compression;
using System.Net.Http.Json;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text.Json;
using System.Web;

namespace DorvoZa.Identity
{
    /// <summary>
    /// access token 与 refresh token 的管理
    /// </summary>
    /// <param name="authority">登录接口地址</param>
    /// <param name="clientId">在登录接口注册过的客户端名称</param>
    public class Authentication(string authority, string clientId, ILogger logger)
    {
        /// <summary>
        /// Overwritten by every LoginAsync call with whatever the login result carries; it stays
        /// null until the first login.
        /// </summary>
        private string _refreshToken;

        public async Task<AuthLoginResult> LoginAsync(CancellationToken cancellationToken = default)
        {
            // The port in both redirect URIs matches the one given to SystemBrowser, so change
            // them together.
            var client = new OidcClient(new OidcClientOptions
            {
                Authority = authority,
                ClientId = clientId,
                Scope = "openid profile",
                RedirectUri = "http://localhost:7890/callback",
                PostLogoutRedirectUri = "http://localhost:7890/logout",
                Browser = new SystemBrowser(7890),
                // 一般的 http request
                BackchannelHandler = new HttpClientHandler(),
                // browser mode
                LoadProfile = true,
                RefreshTokenInnerHttpHandler = new HttpClientHandler()
            });

            // invoke login
            var loginResult = await client.LoginAsync(new LoginRequest(),
                cancellationToken);

            // cache refresh token
            _refreshToken = loginResult.RefreshToken;

            // Errors in the login result are passed on through ErrorMessage rather than thrown.
            // ExpiresAt keeps only the DateTime part of the DateTimeOffset and drops its offset.
            return new AuthLoginResult
            {
                ErrorMessage = loginResult.ErrorDescription,
                AccessToken = loginResult.AccessToken,
                IdentityToken = loginResult.IdentityToken,
                ExpiresAt = loginResult.AccessTokenExpiration.DateTime
            };
        }

        public async Task LogoutAsync(CancellationToken cancellationToken = default)
        {
            // This is a fresh client with the same options, so nothing from the login, such as the
            // cached refresh token, reaches this call.
            var client = new OidcClient(new OidcClientOptions
            {
                Authority = authority,
                ClientId = clientId,
                Scope = "openid profile",
                RedirectUri = "http://localhost:7890/callback",
                PostLogoutRedirectUri = "http://localhost:7890/logout",
                Browser = new SystemBrowser(7890),
                // 一般的 http request
                BackchannelHandler = new HttpClientHandler(),
                RefreshTokenInnerHttpHandler = new HttpClientHandler(),
                // browser mode
                LoadProfile = true,
            });

            await client.LogoutAsync(cancellationToken: cancellationToken);
        }
    }
}
