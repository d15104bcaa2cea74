/*
 * Runs the authorization code flow with PKCE for a desktop client. It opens the system browser at
 * the authorize URL, waits on Auth0LocalServer for the redirect, trades the code for tokens at the
 * token endpoint, then fetches the user's claims from the userinfo endpoint. Everything comes back
 * in a LoginResult; only a missing or rejected code is reported through ErrorMessage.
 */
using System.Diagnostics;
using DorvoZa.Identity.Services.Models;
using Duende.IdentityModel;
using Duende.IdentityModel.Client;

namespace DorvoZa.Identity.Services;

public class AuthService
{
    /// <summary>
    /// Full Auth0 PKCE flow for desktop.
    /// </summary>
    public async Task<Models.LoginResult> LoginAsync(string authorizeEndpoint, string tokenEndpoint)
    {
        var http = new HttpClient();

        // ---- PKCE ----
        var codeVerifier = CryptoRandom.CreateUniqueId(32);
        // The challenge is the SHA-256 hash of the verifier's ASCII bytes, base64url-encoded. The
        // verifier itself is sent only later, with the code exchange, so the server can check that
        // both requests came from the same client.
        var codeChallenge = Base64UrlEncode(
            System.Security.Cryptography.SHA256.HashData(
                System.Text.Encoding.ASCII.GetBytes(codeVerifier)
            )
        );

        // Passed to the local listener, which drops any redirect whose state differs from this
        // value.
        var state = CryptoRandom.CreateUniqueId(16);

        // ---- Redirect capture ----
        string redirectUri = AdminConsts.Auth0Callback;

        // ---- Build authorization request ----
        var authRequest = new RequestUrl(authorizeEndpoint);

        var startUrl = authRequest.CreateAuthorizeUrl(
            clientId: AdminConsts.DesktopClientId,
            responseType: AdminConsts.ResponseType,
            scope: AdminConsts.Scopes,
            redirectUri: redirectUri,
            state: state,
            codeChallenge: codeChallenge,
            codeChallengeMethod: "S256");

        SystemBrowserLauncher.Launch(startUrl);

        // ---- Wait for redirect ----
        var code = await Auth0LocalServer.WaitForCodeAsync(state);
        if (string.IsNullOrEmpty(code))
            return new Models.LoginResult { ErrorMessage = "Authentication failed." };

        // ---- Exchange code for tokens ----
        var tokenResponse = await new TokenClient(http, new TokenClientOptions
        {
            Address = tokenEndpoint,
            ClientId = AdminConsts.DesktopClientId,
            ClientSecret = ""
        }).RequestAuthorizationCodeTokenAsync(code, redirectUri, codeVerifier);

        // ---- Process result ----
        var userInfo = await http.GetUserInfoAsync(new UserInfoRequest
        {
            Address = $"{AdminConsts.AuthUrl}/userinfo",
            Token = tokenResponse.AccessToken
        });

        var claims = userInfo.Claims.Select(x => new ClaimDto
        {
            Type = x.Type,
            Value = x.Value
        }).ToList();

        return new Models.LoginResult
        {
            AccessToken = tokenResponse.AccessToken,
            IdToken = tokenResponse.IdentityToken,
            RefreshToken = tokenResponse.RefreshToken,
            Claims = claims
        };
    }

    // -----------------------------------------------
    // Base64URL encoding (Auth0 requires this for PKCE)
    // -----------------------------------------------
    private static string Base64UrlEncode(byte[] arg)
    {
        string s = Convert.ToBase64String(arg);
        // Base64 padding is only trailing '=' characters, so keeping the text before the first one
        // drops it. For example, 32 hash bytes encode to 44 characters ending in one '=', which
        // leaves 43.
        s = s.Split('=')[0]; // trim padding
        s = s.Replace('+', '-');
        s = s.Replace('/', '_');
        return s;
    }
}
