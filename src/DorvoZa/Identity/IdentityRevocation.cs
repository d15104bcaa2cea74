/*
 * Revokes a refresh token at the provider's revocation endpoint. It reports NotAttempted when
 * there is no token, Acknowledged only for a non-error 200 reply, and Unavailable in every other
 * case.
 */
using Duende.IdentityModel;
using Duende.IdentityModel.Client;
using System.Net;

namespace DorvoZa.Identity;

internal static class IdentityRevocation
{
    // RFC 7009 permits formatting and authentication choices, including
    // client_secret_basic. This public-client realm deliberately chooses
    // client_secret_post instead; do not refactor to Authorization: Basic.
    internal static async Task<IdentityRevocationState> RevokeAsync(HttpClient http,
        Microsoft.IdentityModel.Protocols.OpenIdConnect.OpenIdConnectConfiguration configuration,
        IdentityDeployment deployment, string? refreshToken, CancellationToken cancel)
    {
        if (string.IsNullOrEmpty(refreshToken)) return IdentityRevocationState.NotAttempted;
        // The endpoint is used only if discovery names the configured issuer and the endpoint is
        // an absolute https URI with no user info or fragment, on the same scheme, host and port
        // as the issuer. Otherwise no request is sent.
        if (configuration.Issuer != deployment.Issuer
            || !Uri.TryCreate(configuration.RevocationEndpoint, UriKind.Absolute, out var endpoint)
            || endpoint.Scheme != Uri.UriSchemeHttps || endpoint.UserInfo.Length != 0 || endpoint.Fragment.Length != 0
            || (endpoint.GetLeftPart(UriPartial.Authority) != new Uri(deployment.Issuer).GetLeftPart(UriPartial.Authority)))
            return IdentityRevocationState.Unavailable;
        try
        {
            using var response = await http.RevokeTokenAsync(new TokenRevocationRequest {
                Address = endpoint.AbsoluteUri,
                ClientId = deployment.Client,
                ClientCredentialStyle = ClientCredentialStyle.PostBody,
                Token = refreshToken,
                TokenTypeHint = OidcConstants.TokenTypes.RefreshToken,
            }, cancel);
            // Any other status or a protocol error gives Unavailable. The catch below also turns
            // any exception thrown during the request, including cancellation, into Unavailable
            // rather than passing it on.
            return !response.IsError && response.HttpStatusCode == HttpStatusCode.OK
                ? IdentityRevocationState.Acknowledged
                : IdentityRevocationState.Unavailable;
        }
        catch (Exception) { return IdentityRevocationState.Unavailable; }
    }
}
