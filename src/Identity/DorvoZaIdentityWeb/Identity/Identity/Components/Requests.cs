using System.Net.Http.Json;
using Microsoft.AspNetCore.Components;

namespace DorvoZa.Identity.Components;

/// <summary>
/// JSON calls of the pages to this site's own API (paths relative to the page's base address).
/// </summary>
public class Requests(IHttpClientFactory httpClientFactory, NavigationManager navigation)
{
    public async Task<RequestResult<TResponse>> Post<TRequest, TResponse>(PostRequest request)
    {
        using var http = httpClientFactory.CreateClient();
        try
        {
            using var response = await http.PostAsJsonAsync(new Uri(new Uri(navigation.BaseUri), request.Path), request.Body);
            if (!response.IsSuccessStatusCode) return new RequestResult<TResponse>(false, default);
            return new RequestResult<TResponse>(true, response.Content.Headers.ContentLength == 0 ? default : await response.Content.ReadFromJsonAsync<TResponse>());
        }
        catch (HttpRequestException)
        {
            return new RequestResult<TResponse>(false, default);
        }
    }
}

public class PostRequest
{
    public string Path { get; set; } = "";
    public object? Body { get; set; }
}

public record RequestResult<T>(bool Success, T? Data);

/// <summary>The answer of a code sign-in.</summary>
public class LoginModel
{
}
