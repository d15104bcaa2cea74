/*
 * Implements IIdentityAuthService against the IdentityServer authority using Duende's OidcClient.
 * OidcClient runs discovery, the browser step through the configured Browser, and the code
 * exchange itself. The resulting tokens are stored as CurrentUser until LogoutAsync clears it.
 */
using System.Net.Http.Headers;
using System.Text.Json;
using DorvoZa.Identity.Services.Models;
using Duende.IdentityModel.OidcClient;

namespace DorvoZa.Identity.Services;

public class IdentityServerAuthService : IIdentityAuthService
{
    private static readonly HttpClient _http = new();

    public bool IsAuthenticated => !string.IsNullOrEmpty(CurrentUser?.AccessToken);

    public IdentityUser? CurrentUser { get; private set; }

    public async Task<IdentityUser> LoginAsync()
    {
        var options = new OidcClientOptions
        {
            Authority = AdminConsts.Authority,
            ClientId = AdminConsts.DesktopClientId,
            RedirectUri = AdminConsts.Auth0Callback,
            Scope = AdminConsts.Scopes,
            FilterClaims = false,
            Browser = new InstalledAppBrowser()
        };

        var result = await new OidcClient(options).LoginAsync();

        // OidcClient reports failure in Error, so the failure is turned into an exception here and
        // CurrentUser keeps its previous value.
        if (!string.IsNullOrEmpty(result.Error))
            throw new Exception(result.Error);

        CurrentUser = new IdentityUser
        {
            AccessToken = result.AccessToken,
            IdToken = result.IdentityToken,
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
