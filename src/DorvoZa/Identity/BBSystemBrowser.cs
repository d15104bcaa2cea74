using System.Net.Http.Json;
using System.Text.Json;
using Duende.IdentityModel.OidcClient.Browser;

namespace DorvoZa.Identity;

/// <summary>
/// Signs in with the account's e-mail and password, without a window: Okta's primary authentication
/// (POST /api/v1/authn on the sign-in page's host) gives a session token, and the authorize request
/// carrying it comes straight back to the redirect address.
/// </summary>
public class BBSystemBrowser(string email, string password) : IBrowser
{
    public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
    {
        using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        using var authn = await http.PostAsJsonAsync(new Uri(new Uri(options.StartUrl), "/api/v1/authn"),
            new { username = email, password }, cancellationToken);
        if (!authn.IsSuccessStatusCode)
            return new BrowserResult { ResultType = BrowserResultType.UnknownError, Error = $"sign-in refused ({(int)authn.StatusCode})" };
        var sessionToken = (await authn.Content.ReadFromJsonAsync<JsonElement>(cancellationToken)).GetProperty("sessionToken").GetString();

        using var authorize = await http.GetAsync(options.StartUrl + "&sessionToken=" + Uri.EscapeDataString(sessionToken!), cancellationToken);
        var location = authorize.Headers.Location?.ToString();
        if (location is null || !location.StartsWith(options.EndUrl, StringComparison.Ordinal))
            return new BrowserResult { ResultType = BrowserResultType.UnknownError, Error = $"authorize answered {(int)authorize.StatusCode}" };
        return new BrowserResult { ResultType = BrowserResultType.Success, Response = location };
    }
}
