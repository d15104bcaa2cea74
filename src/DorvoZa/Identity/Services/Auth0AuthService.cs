/*
 * Implements IIdentityAuthService for the hosted provider. It reads the provider's OpenID
 * discovery document to find the authorize and token endpoints, then hands them to AuthService for
 * the browser-based PKCE flow. The returned tokens are kept as CurrentUser until LogoutAsync
 * clears it.
 */
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using DorvoZa.Identity.Services.Models;

namespace DorvoZa.Identity.Services;

public class Auth0AuthService : IIdentityAuthService
{
    private static readonly HttpClient _http = new();

    public bool IsAuthenticated => !string.IsNullOrEmpty(CurrentUser?.AccessToken);

    public IdentityUser? CurrentUser { get; private set; }

    public async Task<IdentityUser> LoginAsync()
    {
        var discovery = await _http.GetFromJsonAsync<JsonElement>(
            $"{AdminConsts.AuthUrl}/.well-known/openid-configuration");

        var authorizationEndpoint = discovery.GetProperty("authorization_endpoint").GetString()!;
        var tokenEndpoint = discovery.GetProperty("token_endpoint").GetString()!;

        var result = await new AuthService().LoginAsync(authorizationEndpoint, tokenEndpoint);

        // AuthService reports failure through ErrorMessage rather than throwing, so the failure is
        // rethrown here and CurrentUser keeps its previous value.
        if (!string.IsNullOrEmpty(result.ErrorMessage))
            throw new Exception(result.ErrorMessage);

        CurrentUser = new IdentityUser
        {
            AccessToken = result.AccessToken,
            IdToken = result.IdToken,
            RefreshToken = result.RefreshToken
        };

        return CurrentUser;
    }

    public Task LogoutAsync()
    {
        CurrentUser = null;
        return Task.CompletedTask;
    }
}
