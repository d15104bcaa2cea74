using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Results;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using System.Linq;
using System.Security.Claims;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace AuthServer.ClientBootstrap
{
    /// <summary>
    /// Checks an identity token's signature against the provider's published keys, its issuer,
    /// audience (the client id) and lifetime: the validation Policy.RequireIdentityTokenSignature asks for.
    /// </summary>
    public class JwtIdentityTokenValidator : IIdentityTokenValidator
    {
        public async Task<IdentityTokenValidationResult> ValidateAsync(string identityToken, OidcClientOptions options, CancellationToken cancellationToken = default)
        {
            var keys = options.ProviderInformation.KeySet?.Keys
                .Select(k => (SecurityKey)new JsonWebKey(JsonSerializer.Serialize(k))).ToList();
            var result = await new JsonWebTokenHandler().ValidateTokenAsync(identityToken, new TokenValidationParameters
            {
                ValidIssuer = options.ProviderInformation.IssuerName,
                ValidAudience = options.ClientId,
                IssuerSigningKeys = keys,
                ClockSkew = options.ClockSkew,
                NameClaimType = "name",
                RoleClaimType = "role",
            });
            if (!result.IsValid)
                return new IdentityTokenValidationResult { Error = result.Exception?.Message ?? "invalid identity token" };

            return new IdentityTokenValidationResult
            {
                User = new ClaimsPrincipal(result.ClaimsIdentity),
                SignatureAlgorithm = ((JsonWebToken)result.SecurityToken).Alg,
            };
        }
    }
}
