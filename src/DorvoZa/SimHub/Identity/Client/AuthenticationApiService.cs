using System.Net.Http.Headers;
using System.Net.Http.Json;
using Microsoft.Extensions.Logging;

namespace DorvoZa.SimHub.Identity.Client;

/// <summary>
/// HTTP client of the DorvoZa server (serverUrl). Each call names its caller in the X-Caller header;
/// the token calls send the tokens in their JSON body, the others the access token as bearer.
/// </summary>
internal class AuthenticationApiService
{
    private readonly HttpClient _http;
    private readonly ILogger? _logger;

    public AuthenticationApiService(string serverUrl, ILogger? logger = null)
    {
        _http = new HttpClient { BaseAddress = new Uri(serverUrl.TrimEnd('/') + "/") };
        _logger = logger;
    }

    private HttpRequestMessage Request(HttpMethod method, string url, string? caller, string? accessToken, object? body = null)
    {
        var request = new HttpRequestMessage(method, url);
        if (caller != null) request.Headers.Add("X-Caller", caller);
        if (accessToken != null) request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
        if (body != null) request.Content = JsonContent.Create(body, body.GetType());
        return request;
    }

    /// <summary>Null when the server refuses.</summary>
    private async Task<T?> SendAsync<T>(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        using var response = await _http.SendAsync(request, cancellationToken);
        if (!response.IsSuccessStatusCode)
        {
            _logger?.LogWarning("{Url} answered {Status}", request.RequestUri, (int)response.StatusCode);
            return default;
        }
        return await response.Content.ReadFromJsonAsync<T>(cancellationToken);
    }

    public async Task<AuthenticationResult> AuthenticateAsync(string? caller, string accessToken, string refreshToken, CancellationToken cancellationToken)
    {
        using var response = await _http.SendAsync(Request(HttpMethod.Post, "api/auth/authenticate", caller, null,
            new { AccessToken = accessToken, RefreshToken = refreshToken }), cancellationToken);
        response.EnsureSuccessStatusCode();
        return (await response.Content.ReadFromJsonAsync<AuthenticationResult>(cancellationToken))!;
    }

    public Task<AuthenticationResult?> RefreshTokenAsync(string? caller, string accessToken, string refreshToken, string idToken) =>
        SendAsync<AuthenticationResult>(Request(HttpMethod.Post, "api/auth/refresh", caller, null,
            new { AccessToken = accessToken, RefreshToken = refreshToken, IdToken = idToken }), CancellationToken.None);

    public Task<AuthenticationResult?> ChangeTeamAsync(string? caller, string accessToken, string refreshToken, string newTeam, CancellationToken cancellationToken) =>
        SendAsync<AuthenticationResult>(Request(HttpMethod.Post, "api/auth/team", caller, null,
            new { AccessToken = accessToken, RefreshToken = refreshToken, Team = newTeam }), cancellationToken);

    public async Task<byte[]> DownloadUpdateAsync(string accessToken, string relativeFilePath, IProgress<double>? progress, CancellationToken cancellationToken)
    {
        using var response = await _http.SendAsync(Request(HttpMethod.Get, relativeFilePath, null, accessToken),
            HttpCompletionOption.ResponseHeadersRead, cancellationToken);
        response.EnsureSuccessStatusCode();
        var total = response.Content.Headers.ContentLength;
        await using var stream = await response.Content.ReadAsStreamAsync(cancellationToken);
        var data = new MemoryStream();
        var buffer = new byte[81920];
        int read;
        while ((read = await stream.ReadAsync(buffer, cancellationToken)) > 0)
        {
            data.Write(buffer, 0, read);
            if (total > 0) progress?.Report((double)data.Length / total.Value);
        }
        return data.ToArray();
    }

    public Task<PostPerformanceResponse?> PostPerformanceAsync(string caller, PostPerformanceRequest request, string accessToken, string refreshToken, CancellationToken cancellationToken) =>
        SendAsync<PostPerformanceResponse>(Request(HttpMethod.Post, "api/performances", caller, accessToken, request), cancellationToken);

    public async Task<T?> DownloadJsonAsync<T>(string accessToken, string relativeUrl, CancellationToken cancellationToken)
    {
        using var response = await _http.SendAsync(Request(HttpMethod.Get, relativeUrl, null, accessToken), cancellationToken);
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadFromJsonAsync<T>(cancellationToken);
    }

    public async Task<GetPerformancesResponse> GetPerformancesAsync(string caller, string accessToken, string refreshToken, GetPerformancesRequest request, CancellationToken cancellationToken)
    {
        using var response = await _http.SendAsync(Request(HttpMethod.Post, "api/performances/query", caller, accessToken, request), cancellationToken);
        response.EnsureSuccessStatusCode();
        return (await response.Content.ReadFromJsonAsync<GetPerformancesResponse>(cancellationToken))!;
    }
}
