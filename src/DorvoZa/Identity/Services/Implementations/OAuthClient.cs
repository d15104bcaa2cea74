using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using DorvoZa.Contracts.Auth;
using DorvoZa.Identity.Settings;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.Identity.Services.Implementations;

/// <summary>The authorization-code flow with PKCE against an outside sign-in service.</summary>
public class OAuthClient(IHttpClientFactory httpClientFactory)
{
    public string AuthorizeUrl(OAuthProviderSettings provider, PendingLogin login) =>
        QueryHelpers.AddQueryString(provider.AuthorizationEndpoint, new Dictionary<string, string?>
        {
            ["response_type"] = "code",
            ["client_id"] = provider.ClientId,
            ["redirect_uri"] = login.RedirectUri,
            ["scope"] = provider.Scope,
            ["state"] = login.State,
            ["code_challenge"] = Base64UrlEncoder.Encode(SHA256.HashData(Encoding.ASCII.GetBytes(login.Verifier))),
            ["code_challenge_method"] = "S256"
        });

    /// <summary>Exchanges the code for the service's access token.</summary>
    public async Task<string> ExchangeCodeAsync(OAuthProviderSettings provider, PendingLogin login, string? code)
    {
        if (string.IsNullOrEmpty(code)) throw new ArgumentException("The callback carries no code", nameof(code));
        var form = new Dictionary<string, string>
        {
            ["grant_type"] = "authorization_code",
            ["code"] = code,
            ["redirect_uri"] = login.RedirectUri,
            ["client_id"] = provider.ClientId,
            ["code_verifier"] = login.Verifier
        };
        if (provider.ClientSecret.Length > 0) form["client_secret"] = provider.ClientSecret;
        using var response = await httpClientFactory.CreateClient().PostAsync(provider.TokenEndpoint, new FormUrlEncodedContent(form));
        var body = await response.Content.ReadAsStringAsync();
        if (!response.IsSuccessStatusCode)
            throw new InvalidOperationException($"{login.Source} refused the code: {(int)response.StatusCode} {body}");
        return JsonDocument.Parse(body).RootElement.GetProperty("access_token").GetString()!;
    }

    /// <summary>
    /// The signed-in account from the service's user-info endpoint: id from "sub" (Battle.net, Google) or "id"
    /// (Discord), name from "battletag", "username" or "name", battle tag from "battletag" or, where the service
    /// gives none, the account id.
    /// </summary>
    public async Task<ProviderLogin> UserInfoAsync(OAuthProviderSettings provider, LoginSource source, string accessToken, string destination)
    {
        using var request = new HttpRequestMessage(HttpMethod.Get, provider.UserInfoEndpoint);
        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
        using var response = await httpClientFactory.CreateClient().SendAsync(request);
        if (!response.IsSuccessStatusCode)
            throw new InvalidOperationException($"{source} refused the access token: {(int)response.StatusCode}");
        var info = JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
        string? Read(string name) => info.TryGetProperty(name, out var v)
            ? v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText() : null;
        var id = Read("sub") ?? Read("id") ?? throw new InvalidOperationException($"{source} named no account id");
        return new ProviderLogin(source, id, Read("battletag") ?? Read("username") ?? Read("name"), Read("battletag") ?? id, destination);
    }
}
