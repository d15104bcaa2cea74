/*
 * Follows the same pattern as Auth0ApiClient but is based on Ida2ApiUrl. It fetches a LoginResult
 * as JSON from WebRedirectUrl and, instead of throwing, returns any exception's message inside a
 * LoginResult.
 */
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using DorvoZa.Identity.Services.Models;
using Duende.IdentityModel.Client;
using Duende.IdentityModel.OidcClient;

namespace DorvoZa.Identity.Services;

public class IdentityServerApiClient
{
    private static HttpClient http = new() { BaseAddress = new Uri(AdminConsts.Ida2ApiUrl) };

    public IdentityServerApiClient()
    {
        http.DefaultRequestHeaders.Add("Accept", "application/json");
    }

    public async Task<Models.LoginResult> LoginAsync()
    {
        try
        {
            // WebRedirectUrl is an absolute address, so the client's base address is not used for
            // this request.
            return await http.GetFromJsonAsync<Models.LoginResult>(AdminConsts.WebRedirectUrl);
        }
        catch (Exception ex)
        {
            return new Models.LoginResult { ErrorMessage = ex.Message };
        }
    }
}
