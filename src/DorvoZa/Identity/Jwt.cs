using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using System.Threading.Tasks;
using Duende.IdentityModel.Client;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.Identity
{
    /// <summary>
    /// Utilities for verifying JWT access tokens
    /// </summary>
    public class JwtVerifier
    {

        /// <summary>
        /// Validates and decodes the access token received from an authentication service.
        /// </summary>
        /// <param name="Environment">The BB-Tuner environment we are logging in with. e.g. "prod" or "staging"</param>
        /// <param name="DiscoveryUrl">The URL to the authentication service's .well-known/openid-configuration discovery document.</param>
		/// <param name="UseDiscoCache">Whether the discovery document is cached and stored for a relatively long time. Set to false for temporary environments. Default to true</param>
        /// <param name="AccessToken">The encrypted fragment of an access token received from an authentication service.</param>
        /// <returns>If successful, returns the decrypted access token as a JwtSecurityToken; if not, null.</returns>
        /// <exception cref="System.Exception"></exception>
        public static async Task<JwtSecurityToken?> ValidateAccessToken(string Environment,
                                                                        string DiscoveryUrl,
																		bool UseDiscoCache,
                                                                        string? AccessToken = null)
        {
            // A null token returns null before any network call is made.
            if(AccessToken == null) return null;

            // The discovery document and its key set are fetched over the network on every call.
            var oidcDiscoveryDocument = await new System.Net.Http.HttpClient().GetDiscoveryDocumentAsync(DiscoveryUrl);


            // Any discovery failure becomes an exception that names the environment, so an
            // unreachable server never yields a null result.
            if (oidcDiscoveryDocument.Exception is not null)
            {
                if(oidcDiscoveryDocument.Exception.Message.StartsWith("Failed to validate the keyset signature for https://auth.vendor.example/"))
                    throw new Exception($"Failed to contact Authentication Server for {Environment}. {oidcDiscoveryDocument.Exception.Message}");
                else
                    throw new Exception($"Failed to contact Authentication Server for {Environment}. {oidcDiscoveryDocument.Exception.Message}");
            }

            var jsonWebKeySet   = oidcDiscoveryDocument.KeySet;
            var issuer          = oidcDiscoveryDocument.Issuer;

            var tokenValidationParameters = new TokenValidationParameters
            {
                ValidIssuer         = issuer,
                ValidAudience       = "account", // The audience to whom the token is intended
                IssuerSigningKeys   = jsonWebKeySet is null ? null : new JsonWebKeySet(JsonSerializer.Serialize(jsonWebKeySet)).GetSigningKeys(),
                ValidateAudience    = false, // Set to false because JWT token uses random string as audience
                ValidateIssuer      = true,
                ValidateLifetime    = true,
                ClockSkew           = TimeSpan.FromMinutes(5)
            };

            var handler = new JwtSecurityTokenHandler();
            // ValidateToken throws on any failed check. A null return therefore only comes from a
            // null token or a token that is not a JwtSecurityToken.
            handler.ValidateToken(AccessToken, tokenValidationParameters, out var validatedToken);
            return validatedToken as JwtSecurityToken;
        }
    }
}
