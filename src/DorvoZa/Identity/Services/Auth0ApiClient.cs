/*
 * Wraps one process-wide HttpClient and asks it for a LoginResult as JSON. Any exception is turned
 * into a LoginResult that carries only the error message.
 */
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using DorvoZa.Identity.Services.Models;
using Duende.IdentityModel.Client;
using Duende.IdentityModel.OidcClient;

namespace DorvoZa.Identity.Services;

public class Auth0ApiClient
{
    private static HttpClient http = new() { BaseAddress = new Uri(AdminConsts.Ida1ApiUrl) };

    public Auth0ApiClient()
    {
        http.DefaultRequestHeaders.Add("Accept", "application/json");
    }

    public async Task<Models.LoginResult> LoginAsync()
    {
        try
        {
            // Auth0Callback is an absolute address, so the request goes there and not to the
            // client's base address.
            return await http.GetFromJsonAsync<Models.LoginResult>(AdminConsts.Auth0Callback);
        }
        catch (Exception ex)
        {
            return new Models.LoginResult{ErrorMessage=ex.Message};
        }
    }

}
