/*
 * Signs a desktop user in through an OidcClient browser login and keeps the session alive by
 * exchanging a stored refresh token at the token endpoint. LoginAsync runs the interactive flow,
 * copies the user's claims into an IdentityResult and hands any refresh token, with its access
 * token, to the TokenStore. TryRefreshTokenAsync reads that token back, finds the token endpoint
 * through discovery, posts a refresh_token grant and stores any rotated token. The TokenStore is
 * the only state the two methods share, so a refresh has something to send only after an earlier
 * login or refresh saved a token.
 */
using System.Net;
using Duende.IdentityModel;
using Duende.IdentityModel.Client;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;
using Microsoft.Extensions.Logging;

namespace DorvoZa.Identity;

/// <summary>
/// Client wrapper around an OIDC Authorization Code + PKCE flow that works for WPF desktop apps.
///
/// The flow:
///   1. Build an authorize URL with code_challenge = S256(code_verifier), open the user's default browser to it
///   2. Start an HttpListener on a loopback address (default http://127.0.0.1:53682/callback/)
///   3. The IdP redirects the browser to the callback with ?code=... after the user authenticates
///   4. Callback handler POSTs the code + verifier to the token endpoint -> id_token, access_token, refresh_token
///   5. Refresh tokens are persisted to disk (obfuscated) for silent re-auth
/// </summary>
public sealed class IdentityClient : IDisposable
{
    /// <summary>
    /// Shared by every instance: the six-second timeout bounds both the discovery GET and the token
    /// POST, and a timeout arrives as TaskCanceledException, which keeps the stored token.
    /// </summary>
    private static readonly HttpClient s_http = new()
    {
        Timeout = TimeSpan.FromSeconds(6)
    };

    private readonly TokenStore m_tokenStore;
    private readonly ILogger<IdentityClient> m_log;

    public IdentityClient(TokenStore tokenStore, ILogger<IdentityClient> log)
    {
        m_tokenStore = tokenStore;
        m_log = log;
    }

    public async Task<IdentityResult> LoginAsync()
    {
        // LoadProfile false means no userinfo call, so claims come from the identity token alone,
        // and FilterClaims false keeps protocol claims such as iss and aud that are dropped by
        // default.
        OidcClientOptions options = new OidcClientOptions
        {
            Authority = IdentityConfig.Authority,
            ClientId = IdentityConfig.ClientId,
            RedirectUri = IdentityConfig.RedirectUri,
            PostLogoutRedirectUri = IdentityConfig.RedirectUri,

            Scope = IdentityConfig.DesktopScope,

            Policy =
            {
                RequireIdentityTokenSignature = true,
            },

            Browser = new SystemBrowser(),
            LoadProfile = false,

            FilterClaims = false,

            TokenClientCredentialStyle = ClientCredentialStyle.PostBody,
        };

        OidcClient oidcClient = new OidcClient(options);
        LoginResult result = await oidcClient.LoginAsync();

        // A failed login returns before the token store is touched, so a previously saved refresh
        // token stays in place.
        if (result.IsError)
        {
            return new IdentityResult
            {
                Success = false,
                Error   = result.Error,
                Message = $"Login failed: {result.Error}",
            };
        }

        List<IdentityClaim> claims = [];
        foreach (System.Security.Claims.Claim claim in result.User.Claims)
        {
            claims.Add(new IdentityClaim
            {
                Type = claim.Type,
                Value = claim.Value,
            });
        }

        // When the server issues no refresh token, the file from an earlier session is left
        // untouched.
        if (!string.IsNullOrEmpty(result.RefreshToken))
        {
            m_tokenStore.SaveRefreshToken(result.RefreshToken, result.AccessToken);
        }

        return new IdentityResult
        {
            Success = true,
            Claims  = claims,
            Message = "Login successful.",
        };
    }

    public async Task<bool> TryRefreshTokenAsync()
    {
        string? refreshToken = m_tokenStore.LoadRefreshToken();

        if (string.IsNullOrEmpty(refreshToken))
        {
            return false;
        }

        try
        {
            // The endpoint is looked up on every refresh. If token_endpoint is absent, GetProperty
            // throws KeyNotFoundException, which reaches the general catch and clears the store.
            HttpResponseMessage discovery = await s_http.GetAsync($"{IdentityConfig.Authority}/.well-known/openid-configuration");
            string json = await discovery.Content.ReadAsStringAsync();

            System.Text.Json.JsonDocument doc = System.Text.Json.JsonDocument.Parse(json);
            string? tokenEndpoint = doc.RootElement.GetProperty("token_endpoint").GetString();

            FormUrlEncodedContent form = new FormUrlEncodedContent(
            [
                new KeyValuePair<string, string>("grant_type",    "refresh_token"),
                new KeyValuePair<string, string>("client_id",     IdentityConfig.ClientId),
                new KeyValuePair<string, string>("refresh_token", refreshToken),
            ]);

            HttpResponseMessage tokenResp = await s_http.PostAsync(tokenEndpoint, form);

            // A rejected grant, such as an expired or revoked token, deletes the stored token so
            // later calls return false without sending it again.
            if (!tokenResp.IsSuccessStatusCode)
            {
                m_tokenStore.ClearRefreshToken();
                return false;
            }

            string token = await tokenResp.Content.ReadAsStringAsync();
            System.Text.Json.JsonDocument tokenData = System.Text.Json.JsonDocument.Parse(token);

            // refresh_token is optional in the response, so when the server does not rotate it the
            // stored one is kept and reused. A missing access_token throws into the general catch.
            string? newRefreshToken = tokenData.RootElement.TryGetProperty("refresh_token", out var rt) ? rt.GetString() : null;
            string? newAccessToken  = tokenData.RootElement.GetProperty("access_token").GetString();

            if (!string.IsNullOrEmpty(newRefreshToken))
            {
                m_tokenStore.SaveRefreshToken(newRefreshToken, newAccessToken);
            }

            m_log.LogInformation("Silent login: token refresh succeeded.");
            return true;
        }
        catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException)
        {
            m_log.LogWarning(ex, "Silent login: token refresh failed");
            return false;
        }
        catch (Exception ex)
        {
            m_log.LogWarning(ex, "Silent login: token refresh failed");
            m_tokenStore.ClearRefreshToken();
            return false;
        }
    }

    public void Dispose()
    {
        // s_http is shared by all instances and lives for the process lifetime.
    }
}
