using DorvoZa.Identity.Models;
using DorvoZa.Identity.Strategies;
using Duende.IdentityModel;
using Duende.IdentityModel.Client;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;
using System.Security;
using System.Text.Json;
using System.Web;
using HMC = System.Net.HttpStatusCode;

namespace DorvoZa.Identity;

/// <summary>
/// DorvoZa-specific OIDC client wrapper over OidcClient. Handles browser auth,
/// token refresh, logout and membership downloads.
/// </summary>
public partial class OktaIdentityClient : IIdentityClient
{
    /// <summary>
    /// Authenticates a user with OIDC or OAuth using an dentity account, external account token or email verification code.
    /// </summary>
    /// <param name="authMode">Determines authentication provider and token type.</param>
    /// <param name="input">Login credentials, if appropriate.</param>
    /// <param name="downloadStrategy">Provides protection in event of early termination.</param>
    /// <returns></returns>
    public async Task<List<Tool>?> AuthenticateAsync(AuthMode authMode, LoginInput? input, ResourceDownloadStrategy downloadStrategy)
    {
        var options = new OidcClientOptions
        {
            Authority = Credentials.OktaAuthority,
            ClientId = Credentials.OktaClientId,
            Scope = Credentials.OktaScope,
            RedirectUri = RedirectUrl,
            Policy = { RequireAccessTokenHash = false },
            BrowserTimeout = TimeSpan.FromMinutes(5),
            Browser = new SystemBrowser()
        };

        if (authMode == AuthMode.SSO)
        {
            if (string.IsNullOrWhiteSpace(input?.Password))
                throw new OktaLoginException("Required field [Password] cannot be empty.");


            options.Browser = new BBSystemBrowser(input.Email, input.Password);
        }

        var client = new OidcClient(options);
        var result = await client.LoginAsync();

        if (result.IsError)
        {
            var msg = authMode == AuthMode.Standard
            ? "Authentication failed: invalid credentials."
            : $"Authentication failed: {result.Error}";
            throw new OktaLoginException(msg);
        }

        _aiToken = result.AccessToken;
        _refreshToken = result.RefreshToken;

        return await GetToolsAsync(downloadStrategy);
    }

    /// <summary>
    /// Attaches the access token to a requested resource, executes the request, and returns the payload.
    /// </summary>
    /// <param name="resource">Resource to download.</param>
    /// <param name="downloadStrategy">Provides Protection in the event of early termination.</param>
    /// <returns></returns>
    public async Task<Payload?> DownloadAsync(Resource resource, ResourceDownloadStrategy downloadStrategy)
    {
        var uri = resource.Url!;
        var qp = HttpUtility.ParseQueryString(new Uri(uri).Query);
        var visitorId = qp.AllKeys.Contains("visitor_id", StringComparer.OrdinalIgnoreCase)
            ? qp["visitor_id"]
            : await this.GetVisitorIdAsync();

        string? jsonBody = null;

#if DEBUG
        Console.WriteLine("VISITOR-ID");
        Console.WriteLine(visitorId);
        Console.WriteLine("REQUEST URI");
        Console.WriteLine(uri);
#endif
        using var response = await _httpClient.SendAsync(new HttpRequestMessage(HttpMethod.Get, uri)
        {
            Headers = { 
                { "authorization", $"Bearer {_aiToken}" }, 
                { "visitor-id", visitorId } 
            }
        });

        if (response.Content is not null)
            jsonBody = await response.Content.ReadAsStringAsync();
#if DEBUG
        else
            Console.WriteLine("RESPONSE CONTENT IS NULL.");

        Console.WriteLine("\nRESPONSE");
        Console.WriteLine(jsonBody);
#endif  
        HandleResponse(response, downloadStrategy.Path);

        return jsonBody is not null
            ? resource.ToPayload(jsonBody)
            : null;
    }

    /// <summary>
    /// Requests a new access token from Okta and processes the response.
    /// </summary>
    /// <returns></returns>
    /// <exception cref="OktaLoginException"></exception>
    public async Task<string?> RefreshAsync()
    {
        var response = await _httpClient.SendAsync(new HttpRequestMessage(HttpMethod.Post, Credentials.OktaAuthority + Credentials.RefreshPath)
        {
            Content = new FormUrlEncodedContent(await PrepareNameValueCollectionAsync(TokenType.AccessToken))
        });

        if (response.IsSuccessStatusCode)
        {
            var body = await response.Content.ReadAsStringAsync();
            var tokenResponse = JsonSerializer.Deserialize<TokenResponse>(body);
            _aiToken = tokenResponse?.AccessToken;

            return _aiToken;
        }
        else
        {
            var msg = $"Token refresh failed with response [{response.StatusCode}]: {response.ReasonPhrase}";
            throw new OktaLoginException(msg);
        }
    }

    /// <summary>
    /// Sends a request to Okta to invalidate the refresh token.
    /// </summary>
    /// <returns></returns>
    public async Task RevokeAsync()
    {
        using var response = await _httpClient.SendAsync(new HttpRequestMessage(HttpMethod.Post, Credentials.OktaAuthority + Credentials.LogoutPath)
        {
            Content = new FormUrlEncodedContent(await PrepareNameValueCollectionAsync(TokenType.RefreshToken))
        });

#if DEBUG
        var body = await response.Content.ReadAsStringAsync();

        Console.WriteLine("\nRESPONSE");
        Console.WriteLine(body);
#endif
        _ = response.EnsureSuccessStatusCode();
    }

    /// <summary>
    /// Retrieves the user's available memberships and conditionally downloads, processes, and returns a list of available DorvoZa tools.
    /// </summary>
    /// <param name="downloadStrategy">Provides Protection in the event of early termination.</param>
    /// <returns></returns>
    public async Task<List<Tool>?> GetToolsAsync(ResourceDownloadStrategy downloadStrategy)
    {
        var payload = await DownloadAsync(ResourceMap.MembershipsResource, downloadStrategy);
        if (payload?.IsEmpty == true)
        {
            Console.WriteLine("You do not have any current memberships.");
            Console.WriteLine($"Please visit [{Credentials.MembershipShopUrl}] to purchase tools and services.");

            return null;
        }
        else if (payload?.IsValid == true)
            return CategoryMap.GetActive(payload.Deserialize<MembershipModel>()!.Memberships)
                .DistinctBy(m => m.Name)
                .Select(c => new Tool
                {
                    Category = c,
                    Projects = [.. ProjectMap.GetActive(c.Name, c.Projects)]
                })
                .ToList();
        else if (payload?.Content is not null)
            Console.WriteLine(payload.Content);

        return null;
    }

    /// <summary>
    /// Prepares headers for token refresh and revoke requests.
    /// </summary>
    /// <param name="type">Indicates token type.</param>
    /// <returns></returns>
    /// <exception cref="InvalidOperationException"></exception>
    private async Task<List<KeyValuePair<string, string>>> PrepareNameValueCollectionAsync(TokenType type)
    {
        var token = await GetRefreshTokenAsync();

        if (token is null || string.IsNullOrWhiteSpace(token))
            throw new InvalidOperationException();

        return
        [
            new("client_id", Credentials.OktaClientId),
            new(type == TokenType.AccessToken ? "refresh_token" : "token", token),
            type == TokenType.AccessToken ? new("grant_type", "refresh_token") : new("token_type_hint", type.ToValue())
        ];
    }

    /// <summary>
    /// Checks the response code and prevents the response content from writing to the file system unless status code is 200 OK.
    /// </summary>
    /// <param name="response">The response returned from the attempted file download.</param>
    /// <param name="path">The destination path for the payload.</param>
    private static void HandleResponse(HttpResponseMessage response, string path)
    {
        switch (response.StatusCode)
        {
            case HMC.OK:
                response.Content.ReadAsFile(path, response.Content.Headers.ContentLength);
                Console.WriteLine("Response: {0}", response.StatusCode);
                break;
            default:
                Console.WriteLine("Response: {0}", response.StatusCode);
                break;
        }
    }
}
