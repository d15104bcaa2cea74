/*
 * Signs a user in with OidcClient, using either the injected browser or the loopback listener.
 * After login, the name, preferred_username and email claims are read from the ID token payload.
 * The refresh token is then exchanged once, and the resulting access and refresh tokens are stored
 * along with the profile. Login or refresh errors return false, but a missing claim throws.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;
using DorvoZa.Core.Identity.Models;
using Duende.IdentityModel;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.Core.Identity;

public partial class RemoteIdentityProvider(string authUrl, string clientId, string[] scopes, ILoginBrowser? browser = null) : IIdentityProvider
{
    private readonly HttpListenerCallbackBrowser _browser = new();

    public async Task<bool> TryLogin()
    {
        var client = new OidcClient(new OidcClientOptions
        {
            Authority = authUrl,
            ClientId = clientId,
            Scope = string.Join(' ', scopes),
            RedirectUri = "http://127.0.0.1:43002/callback/",
            Browser = browser ?? _browser,
            LoadProfile = false,
        });
        var result = await client.LoginAsync(new LoginRequest()
        {
            BrowserTimeout = (int)TimeSpan.FromMinutes(1).TotalSeconds
        });
        if (result.IsError)
            return false;
        // The middle segment of the JWT is its Base64Url-encoded JSON payload.
        var openId = JsonNode.Parse(Base64UrlEncoder.Decode(result.IdentityToken!.Split('.')[1]));
        var issuerName = openId!["name"]!.AsValue()!.GetValue<string>();
        var userName = openId["preferred_username"]!.AsValue()!.GetValue<string>();
        var email = openId["email"]!.AsValue()!.GetValue<string>();

        if (result.RefreshToken is null)
            return false;
        var tokenResponse = await client.RefreshTokenAsync(result.RefreshToken);
        if (tokenResponse.IsError)
            return false;

        Principal = new Profile(issuerName, userName, email);
        AccessToken = tokenResponse.AccessToken;
        // If the refresh response omits a new refresh token, the one from login is kept.
        RefreshToken = tokenResponse.RefreshToken ?? result.RefreshToken;
        ExpiresAt = tokenResponse.AccessTokenExpiration;
        return true;
    }
}
