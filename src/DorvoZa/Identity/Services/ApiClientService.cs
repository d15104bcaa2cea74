using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;

namespace DorvoZa.Identity.Services;

/// <summary>
/// Reads the signed-in user's profile from the API with the access token.
/// </summary>
public class ApiClientService(string profileEndpoint, HttpClient? http = null)
{
    private readonly HttpClient _http = http ?? new HttpClient();

    public async Task<JsonElement> GetProfileAsync(string accessToken, CancellationToken cancellationToken)
    {
        using var request = new HttpRequestMessage(HttpMethod.Get, profileEndpoint);
        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
        using var response = await _http.SendAsync(request, cancellationToken);
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadFromJsonAsync<JsonElement>(cancellationToken);
    }
}
