/*
 * Exchanges a refresh token at the issuer for new tokens and flattens the token endpoint's JSON
 * reply into a string dictionary, the shape that KeyStorage.SetAuthenticationTokens saves and
 * GetAccessToken reads. Both public methods run the same steps: reject a null refresh token, build
 * a client from the issuer through GuestClient, send a refresh-token request, throw
 * AuthenticationException on an error reply, then copy every top-level property. clientId and
 * tenantId start as null and are passed to CreateClientAsync as they stand.
 */
namespace DorvoZa.Identity;

using System.Collections.Generic;
using System.Net.Http;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;
using Duende.IdentityModel.Client;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Logging;
using Microsoft.IdentityModel.Protocols;
using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using Microsoft.IdentityModel.Tokens;

public class TokenRefresh
{
    private readonly string Issuer;
    private string? clientId = null;
    private string? tenantId = null;
    private readonly GuestClient httpClient;

    public TokenRefresh(string issuer, GuestClient httpClient)
    {
        this.Issuer = issuer;
        this.httpClient = httpClient;
    }

    public async Task<IDictionary<string, string>> RefreshPartnerAccessTokenAsync(string? resourceUri, string? refreshToken)
    {
        if (refreshToken is null)
            throw new AuthenticationException("You must re-authenticate using the interactive authentication dialog.");

        var client = await this.httpClient.CreateClientAsync(this.Issuer, this.clientId, this.tenantId);
        // The "resource" parameter is sent only when resourceUri is non-null; otherwise the
        // request carries no extra parameters.
        var tokenResponse = await client.RequestRefreshTokenAsync(refreshToken, resourceUri is null ? null : new Parameters() { { "resource", resourceUri } });
        if (tokenResponse.IsError)
            throw new AuthenticationException("Authentication failed: " + tokenResponse.Error + " (" + tokenResponse.ErrorDescription + ")");

        var result = new Dictionary<string, string>();
        // The null-forgiving operator assumes that a reply without IsError always carries a parsed
        // JSON body.
        foreach (var item in tokenResponse.Json!.Value.EnumerateObject())
        {
            // String values are unquoted, while numbers, booleans and nested values keep their raw
            // JSON text, so expires_in 3600 becomes "3600" and an object keeps its braces.
            result[item.Name] = item.Value.ValueKind == JsonValueKind.String ? item.Value.GetString()! : item.Value.GetRawText();
        }

        // When the server does not return a new refresh token, the result has no refresh_token
        // entry, and the caller has to keep using the old one.
        if (tokenResponse.RefreshToken is not null)
            result["refresh_token"] = tokenResponse.RefreshToken;

        return result;
    }

    public async Task<IDictionary<string, string>> RefreshAccessTokenAsync(string? resourceUri, string? refreshToken)
    {
        if (refreshToken is null)
            throw new AuthenticationException("You must re-authenticate using the interactive authentication dialog.");

        var client = await this.httpClient.CreateClientAsync(this.Issuer, this.clientId, this.tenantId);
        var tokenResponse = await client.RequestRefreshTokenAsync(refreshToken, resourceUri is null ? null : new Parameters() { { "resource", resourceUri } });
        if (tokenResponse.IsError)
            throw new AuthenticationException("Authentication failed: " + tokenResponse.Error + " (" + tokenResponse.ErrorDescription + ")");

        var result = new Dictionary<string, string>();
        foreach (var item in tokenResponse.Json!.Value.EnumerateObject())
        {
            result[item.Name] = item.Value.ValueKind == JsonValueKind.String ? item.Value.GetString()! : item.Value.GetRawText();
        }

        if (tokenResponse.RefreshToken is not null)
            result["refresh_token"] = tokenResponse.RefreshToken;

        return result;
    }
}
