/*
 * Wraps an OIDC client with a fixed loopback redirect to sign users in and out, refresh tokens and
 * read user info. Authenticate either sends credentials as extra front-channel parameters through
 * LoginAsync, or prepares a login, opens the system browser, waits on a local listener for the
 * redirect and exchanges it using the prepared state. That state stays in _pendingLogin so
 * VerifyCallback can finish the same login from a callback later. Only Authenticate catches
 * exceptions; the other methods let them propagate.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text.Encodings.Web;
using System.Text.Json;

using DorvoZa.Identity.Browser;
using DorvoZa.Identity.Configs;

using Duende.IdentityModel.Client;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.Identity;

public class NativeAuthenticator : IAuthenticator
{
    /// <summary>
    /// Built once in the constructor and shared by every method; Authenticate reads the browser and
    /// redirect URI from its Options.
    /// </summary>
    public OidcClient OidcClient { get; }

    // the login that Authenticate started; its callback is checked against it
    private AuthorizeState? _pendingLogin;

    /// <summary>
    /// The redirect URI's port, 38132, must equal the port the listener in Authenticate binds, or
    /// the browser redirect reaches nothing. No client secret is set.
    /// </summary>
    public NativeAuthenticator()
    {
        // create OIDC client
        OidcClient = new OidcClient(new OidcClientOptions
        {
            Authority = Constants.Authority,
            ClientId = "dorvoza",
            ClientSecret = null,
            RedirectUri = "http://127.0.0.1:38132/",
            PostLogoutRedirectUri = "http://127.0.0.1:38132",
            Scope = "openid profile email offline_access",
            Browser = new Browser.SystemBrowser(),
        });
    }

    public async Task<AuthenticateLoginResponse> Authenticate(string? username = null, string? password = null)
    {
        try
        {
            AuthenticateLoginResponse? res;
            // are we doing username password flow
            if (!string.IsNullOrWhiteSpace(username) && !string.IsNullOrWhiteSpace(password))
            {
                // The credentials travel as extra query parameters on the authorize URL that the
                // client hands to its browser.
                var tokenResponse = await OidcClient.LoginAsync(new LoginRequest
                {
                    FrontChannelExtraParameters = new Parameters([
                        new KeyValuePair<String, String>("action", "login"),
                        new KeyValuePair<String, String>("login_hint", username),
                        new KeyValuePair<String, String>("username", username),
                        new KeyValuePair<String, String>("password", password),
                    ])
                });
                res = new(tokenResponse);
            }
            else
            {
                // start the login process
                var state = _pendingLogin = await OidcClient.PrepareLoginAsync();

                // catch errors
                if (state.IsError)
                {
                    return new AuthenticateLoginResponse(new LoginResult(state.Error, state.ErrorDescription));
                }

                // The system browser only launches the URL and returns straight away, so its
                // result type is passed on to the listener instead of being treated as the login
                // outcome.
                var loginResult = await OidcClient.Options.Browser.InvokeAsync(new BrowserOptions(state.StartUrl, OidcClient.Options.RedirectUri));

                // do a wait thing to start the server and allow them to perform the next step
                var port = 38132;

                // Port 38132 repeats the one in RedirectUri; changing either alone breaks the
                // redirect.
                var listener = new SolsarexSimpleHttpListener(port, loginResult.ResultType, "login complete, you can return to DorvoZa now...", "window.close();");
                // Waits for the redirect data, which is checked against the same prepared state
                // that started this login.
                var c = await listener.WaitForAuthenticationResult();

                // process the authentication response
                var tokenResponse = await OidcClient.ProcessResponseAsync(c, state);

                // create the objec tthing
                res = new(tokenResponse);
            }

            // return the stuff
            return res;
        }
        catch (Exception ex)
        {
            // An exception from either branch becomes a failed response rather than propagating.
            return new AuthenticateLoginResponse(ex);
        }
    }

    public async Task<AuthenticateLogoutResponse> Logout(string identityToken)
    {
        var logout = await OidcClient.LogoutAsync(new LogoutRequest
        {
            BrowserDisplayMode = DisplayMode.Hidden,
            IdTokenHint = identityToken
        });

        return new AuthenticateLogoutResponse(logout);
    }

    public async Task<AuthenticateTokenRefreshResponse> TokenRefresh(string refreshToken)
    {
        // get the refresh token response
        var result = await OidcClient.RefreshTokenAsync(refreshToken);

        // marshal the refresh result into a friendly result
        return new AuthenticateTokenRefreshResponse(result);
    }

    public async Task<AuthenticateUserInfoResponse?> GetCurrentUser(string accessToken)
    {
        var u = await OidcClient.GetUserInfoAsync(accessToken);
        return new AuthenticateUserInfoResponse(u);
    }

    public async Task<AuthenticateLoginResponse?> VerifyPKCE(string code)
    {
        return null;
    }

    /// <summary>
    /// Needs an earlier interactive Authenticate to set _pendingLogin. The leading "?" turns the
    /// callback into the query-string form the client parses.
    /// </summary>
    public async Task<AuthenticateLoginResponse?> VerifyCallback(AuthCallback callback)
    {
        // was there an error, check for an error condition
        if (!string.IsNullOrWhiteSpace(callback.Error))
        {
            // A provider-reported error gives null, not an error response.
            return null;
        }

        // create the result object
        var result = await OidcClient.ProcessResponseAsync("?" + callback.ToQueryString(), _pendingLogin);

        // return the callback response like we're supposed to
        return new AuthenticateLoginResponse(result);
    }
}
