/*
 * Gets the signed-in user's logbooks, wrapped in a ValidationResult. ListLogbooks passes the
 * request to the pipe client, while UpdateLogbooks works locally. It first tries the access token
 * cached in UserPreferences, and if that token is unusable or yields nothing, it runs an
 * interactive OIDC login in the system browser. It then saves the new tokens and queries the
 * logbook endpoint for the token's subject.
 */
using System.IdentityModel.Tokens.Jwt;
using System.IO.Pipes;
using System.Net.Http.Json;
using DorvoZa.Identity.Configuration;
using DorvoZa.Identity.Errors;
using DorvoZa.Identity.Models;
using Duende.IdentityModel.OidcClient;
using IdentityModel.OidcClient.HttpListener;

namespace DorvoZa.Identity.Services;

public class IdentityService(IdentityServiceOptions options, NamedPipeClientService pipeClient)
{
    public async Task<ValidationResult<LogbookInfo[]>> ListLogbooks() => await pipeClient.GetLogbooks();

    public Task<ValidationResult<LogbookInfo[]>> UpdateLogbooks() => GetLogbooks();

    private async Task<ValidationResult<LogbookInfo[]>> GetLogbooks()
    {
        var prefs = UserPreferences.Load();
        // The cached token is used only if it is non-empty and unexpired. A null or empty list
        // from it falls through to a fresh login rather than failing.
        if (!string.IsNullOrEmpty(prefs.AccessToken) && DateTime.UtcNow < prefs.ExpAT)
        {
            var result = await RetrieveUserLogbookInfo(prefs.AccessToken);
            if (result?.Count is > 0) return ValidationResult<LogbookInfo[]>.Pass(result.ToArray());
        }

        var oidc = ConfigureOidc();
        var login = await oidc.LoginAsync(new LoginRequest());

        // A cancelled login returns Pass with an empty array, so callers see "no logbooks" instead
        // of an error.
        if (login.IsError) // cancel errors aint real errors
            // OidcClient 7 reports a browser cancel as the error text "UserCancel".
            return login.Error is nameof(Duende.IdentityModel.OidcClient.Browser.BrowserResultType.UserCancel) ?
                ValidationResult<LogbookInfo[]>.Pass([]) :
                ValidationResult<LogbookInfo[]>.Fail(SocketErrors.LoginFailed, login.Error);

        var logbookList = await RetrieveUserLogbookInfo(login.AccessToken);

        // Tokens are saved even when the logbook lookup returned nothing, so the next call can
        // reuse them without a new login.
        prefs.AccessToken = login.AccessToken;
        prefs.RefreshToken = login.RefreshToken;
        // Stored as UTC so the DateTime.UtcNow comparison above is consistent.
        prefs.ExpAT = login.AccessTokenExpiration.UtcDateTime;
        prefs.Save();

        return logbookList?.Count is > 0 ?
            ValidationResult<LogbookInfo[]>.Pass([.. logbookList]) :
            ValidationResult<LogbookInfo[]>.Fail(SocketErrors.FailedToGetLogbooks);
    }

    // ============= Helpers ============

    private OidcClient ConfigureOidc()
    {
        var oidcOptions = new OidcClientOptions
        {
            RedirectUri = options.RedirectUri,
            Authority = options.Authority,
            ClientId = options.ClientId,
            Scope = options.Scope,
            Browser = new DefaultSystemBrowser(), // DefaultSystemBrowser
        };

        return new OidcClient(oidcOptions);
    }

    // ============= EXTERNAL ============

    private static async Task<List<LogbookInfo>?> RetrieveUserLogbookInfo(string accessToken)
    {
        try
        {
            var token = new JwtSecurityTokenHandler().ReadJwtToken(accessToken);
            var userId = token.Subject; // "sub"
            var scope = token.Claims.FirstOrDefault(c => c.Type == "scope")?.Value?.Split(" ");
            var uri = $"{IdentityServiceOptions.BaseServerAddress}/api/logbooks/users/{userId}";
            using HttpClient client = new();
            client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", accessToken);

            // The request is sent only when the space-separated scope claim contains "logbook".
            // For example, "openid logbook" triggers it, but "openid" or a missing claim returns
            // null with no HTTP call.
            return "logbook" is { } lb && scope?.Contains(lb) is not null and not false ?
                await client.GetFromJsonAsync<List<LogbookInfo>>(uri) :
                null;
        }
        catch
        {
            // Any parse, HTTP or JSON failure becomes null, which callers treat like an empty
            // result.
            return null;
        }
    }
}
