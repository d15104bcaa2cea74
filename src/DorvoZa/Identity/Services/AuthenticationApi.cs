/*
 * Authorize and AuthorizeRefresh follow the same path: they reject a missing or invalid request
 * before any network call, create an HttpClient, load the token endpoint from the discovery
 * document, then request tokens with a password grant or a refresh-token grant. The discovery
 * document is held on the instance after its first successful parse, so later calls on the same
 * object skip that request. Every failure, whether from discovery, the token endpoint or an
 * exception, returns false with InternalError and null tokens. Only token-endpoint errors and
 * exceptions are logged.
 */
using DorvoZa.Identity.Contracts;
using DorvoZa.Identity.Requests;
using Duende.IdentityModel.Client;
using Microsoft.Extensions.Logging;
using System.Text.Json;

namespace DorvoZa.Identity.Services
{
    /// <summary>
    /// Provides access to DorvoZa Authentication API.
    /// </summary>
    public partial class AuthenticationApi : IAuthenticationApi
    {
        /// <summary>
        /// Makes a request to the "Authorize" method.
        /// </summary>
        /// <param name="request">The information to make a request.</param>
        /// <param name="cancellationToken">A task cancellation token.</param>
        /// <returns>An <see cref="AuthorizationResponse"/> containing response information.</returns>
        public async Task<AuthorizationResponse> Authorize(AuthorizationRequest request, CancellationToken cancellationToken = default)
        {
            // A null request gives InvalidRequest, while a request that fails IsValid gives
            // BadRequest, so callers can tell the two apart.
            if (request is null)
            {
                return new(false, StatusResultCode.InvalidRequest, null, null, null);
            }

            if (!request.IsValid())
            {
                return new(false, StatusResultCode.BadRequest, null, null, null);
            }

            try
            {
                // The client is disposed when the method returns. The discovery document it
                // fetched stays cached on the instance.
                using var client = new HttpClient();

                var disco = await GetDiscoveryDocumentResponse(client, cancellationToken);
                // A discovery failure returns here without a log entry.
                if (disco.IsError)
                {
                    return new(false, StatusResultCode.InternalError, null, null, null);
                }

                // The user's credentials are combined with the application's client id, secret and
                // scopes.
                var response = await client.RequestPasswordTokenAsync(new ()
                {
                    Address = disco.TokenEndpoint,
                    UserName = request.Identity.Username,
                    Password = request.Identity.Password, 
                    Scope = AuthenticationApplication.Scopes,
                    ClientId = AuthenticationApplication.ClientId,
                    ClientSecret = AuthenticationApplication.ClientSecret,
                }, cancellationToken);

                if(response.IsError)
                {
                    _logger.LogError(response.ErrorDescription, null, null);
                    return new(false, StatusResultCode.InternalError, null, null, null);
                }

                return new(true, StatusResultCode.Success, response.AccessToken, response.RefreshToken, response.ExpiresIn);
            }
            catch(Exception ex)
            {
                // This also catches cancellation through cancellationToken, which is reported as
                // InternalError rather than rethrown.
                _logger.LogError(ex.Message, null, null);
                return new(false, StatusResultCode.InternalError, null, null, null);
            }
        }

        /// <summary>
        /// Makes a request to the "Authorize" method.
        /// </summary>
        /// <param name="request">The information to make a request.</param>
        /// <param name="cancellationToken">A task cancellation token.</param>
        /// <returns>An <see cref="AuthorizationResponse"/> containing response information.</returns>
        public async Task<AuthorizationResponse> AuthorizeRefresh(AuthorizationRefreshRequest request, CancellationToken cancellationToken = default)
        {
            if (request is null)
            {
                return new(false, StatusResultCode.InvalidRequest, null, null, null);
            }

            if (!request.IsValid())
            {
                return new(false, StatusResultCode.BadRequest, null, null, null);
            }

            try
            {
                using var client = new HttpClient();

                var disco = await GetDiscoveryDocumentResponse(client, cancellationToken);
                if (disco.IsError)
                {
                    return new(false, StatusResultCode.InternalError, null, null, null);
                }

                // Scopes are sent only when RefreshScope is true; otherwise null is passed for
                // Scope.
                var response = await client.RequestRefreshTokenAsync(new()
                {
                    Address = disco.TokenEndpoint,
                    RefreshToken = request.RefreshToken,
                    Scope = request.RefreshScope ? AuthenticationApplication.Scopes : null,
                    ClientId = AuthenticationApplication.ClientId,
                    ClientSecret = AuthenticationApplication.ClientSecret,
                }, cancellationToken);

                if (response.IsError)
                {
                    _logger.LogError(response.ErrorDescription, null, null);
                    return new(false, StatusResultCode.InternalError, null, null, null);
                }

                // The refresh token is returned exactly as the endpoint sent it, so callers should
                // store this value in place of the one they sent.
                return new(true, StatusResultCode.Success, response.AccessToken, response.RefreshToken, response.ExpiresIn);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.Message, null, null);
                return new(false, StatusResultCode.InternalError, null, null, null);
            }
        }
    }
}
