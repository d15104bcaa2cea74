/*
 * Posts sign-in, consent and logout requests as JSON to endpoints under the OIDC issuer's address
 * and returns the deserialized replies. The constructor reads the issuer name from the OidcClient
 * options once, so provider information must already be set when it runs. Each call catches every
 * exception and returns a response whose ServerError holds the exception message, so callers check
 * ServerError instead of catching.
 */
using System.Net;
using System.Net.Http.Json;
using System.Web;
using Duende.IdentityModel.OidcClient;
using DorvoZa.Identity.Models;
using LogoutRequest = DorvoZa.Identity.Models.LogoutRequest;

namespace DorvoZa.Identity;

public class AuthenticationClient
{
    private readonly OidcClient _client;
    private readonly HttpClient _httpClient;

    public AuthenticationClient(OidcClient client)
    {
        _client = client;

        // The paths used below start with "/", so they resolve against the issuer's host root and
        // replace any path the issuer URI has.
        _httpClient = new HttpClient
        {
            BaseAddress = new Uri(_client.Options.ProviderInformation.IssuerName)
        };

        // TryParseAdd returns false instead of throwing if the value cannot be parsed.
        _httpClient.DefaultRequestHeaders.UserAgent.TryParseAdd("AC-identity-client");
    }

    public async Task<SignInResponse> SignInAsync(string username, string password)
    {
        try
        {
            // No status check follows, so an error status still goes on to deserialization.
            var response = await _httpClient.PostAsJsonAsync("/api/signin", new SignInRequest
            {
                Username = username,
                Password = password
            })
            .ConfigureAwait(false);

            // A body that is not valid JSON makes this throw, which the catch below turns into a
            // ServerError response.
            var result = await response.Content.ReadFromJsonAsync<SignInResponse>(
                cancellationToken: CancellationToken.None)
                .ConfigureAwait(false);

            return result!;
        }
        catch (Exception e)
        {
            return new SignInResponse
            {
                ServerError = new ServerError
                {
                    Message = $"SignInAsync Error: {0}",
                    Description = e.Message,
                }
            };
        }
    }

    public async Task<ConsentResponse> ConsentAsync(string nonce, string action, string remoteIpAddress)
    {
        try
        {
            var response = await _httpClient.PostAsJsonAsync("/api/consent", new ConsentRequest
            {
                Nonce = nonce,
                Action = action,
                RemoteIpAddress = remoteIpAddress
            })
            .ConfigureAwait(false);

            // Any status other than 200, including other success codes such as 204, returns the
            // status and reason phrase without reading the body.
            if (response.StatusCode.Equals(HttpStatusCode.OK) == false)
            {
                return new ConsentResponse
                {
                    ServerError = new ServerError
                    {
                        Message = $"StatusCode: {response.StatusCode}",
                        Description = response.ReasonPhrase,
                    }
                };
            }

            var result = await response.Content.ReadFromJsonAsync<ConsentResponse>(
                cancellationToken: CancellationToken.None).
                    ConfigureAwait(false);

            return result!;
        }
        catch (Exception e)
        {
            return new ConsentResponse
            {
                ServerError = new ServerError
                {
                    Message = $"ConsentAsync Error: {0}",
                    Description = e.Message,
                }
            };
        }
    }

    public async Task<LogoutResponse> LogoutAsync(string nonce)
    {
        try
        {
            var response = await _httpClient.PostAsJsonAsync("/api/logout", new LogoutRequest
            {
                Nonce = nonce
            })
            .ConfigureAwait(false);

            // Like SignInAsync, the body is read whatever the status code.
            var result = await response.Content.ReadFromJsonAsync<LogoutResponse>(
                cancellationToken: CancellationToken.None).
                    ConfigureAwait(false);

            return result!;
        }
        catch (Exception e)
        {
            return new LogoutResponse
            {
                ServerError = new ServerError
                {
                    Message = $"LogoutAsync Error: {0}",
                    Description = e.Message,
                }
            };
        }
    }
}
