/*
 * Validates a JWT access token against the issuer from the authority's OpenID Connect discovery
 * document and against a signing key given as JWK JSON in configuration, then applies extra claim
 * checks. ValidateAsync first lets the handler check signature, issuer, audience, lifetime and
 * ES256 algorithm. It then requires a token_type of access_token, an exact first aud match, and
 * non-blank client_id and sid claims. Every outcome, thrown exceptions included, comes back as an
 * AccessTokenValidationResult rather than being thrown.
 */
using Microsoft.IdentityModel.Protocols;
using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using Microsoft.IdentityModel.Tokens;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;

namespace DorvoZa.Identity.Services.Auth;

/// <summary>
/// IsValid is true only when both ids are present and Error is null; a failed result may still
/// carry whichever of ClientId or SessionId was read.
/// </summary>
public record AccessTokenValidationResult(bool IsValid, string? ClientId, string? SessionId, string? Error);

public class AccessTokenValidator(IHttpClientFactory httpClientFactory, IConfiguration configuration)
{
    private readonly string _authority = configuration["Auth:Authority"] ?? "http://localhost:5050";
    private readonly string _audience = configuration["Auth:Audience"] ?? "bb_api";
    /// <summary>
    /// When this is absent, the key resolver supplies no keys, so signed tokens cannot validate and
    /// every call returns an invalid result.
    /// </summary>
    private readonly string? _accessTokenJwkJson = configuration["Auth:AccessTokenJwk"];

    private IConfigurationManager<OpenIdConnectConfiguration> BuildConfigurationManager()
    {
        var metadataUrl = $"{_authority.TrimEnd('/')}/.well-known/openid-configuration";
        var retriever = new HttpDocumentRetriever(httpClientFactory.CreateClient()) { RequireHttps = _authority.StartsWith("https://") };
        return new ConfigurationManager<OpenIdConnectConfiguration>(metadataUrl, new OpenIdConnectConfigurationRetriever(), retriever);
    }

    public async Task<AccessTokenValidationResult> ValidateAsync(string accessToken)
    {
        try
        {
            // A new manager is built on each call, so no discovery cache is shared between
            // validations and each call requests the metadata document.
            var manager = BuildConfigurationManager();
            var discovery = await manager.GetConfigurationAsync(CancellationToken.None);

            var parameters = new TokenValidationParameters
            {
                ValidateIssuer = true,
                ValidIssuer = discovery.Issuer,
                ValidateAudience = true,
                ValidAudience = _audience,
                ValidateIssuerSigningKey = false,
                ValidateLifetime = true,
                ClockSkew = TimeSpan.FromMinutes(2),
                ValidAlgorithms = [SecurityAlgorithms.EcdsaSha256],
                RequireSignedTokens = true,
                IssuerSigningKeyResolver = (_, _, _, _) =>
                {
                    if (string.IsNullOrWhiteSpace(_accessTokenJwkJson))
                        return [];
                    var jwk = new JsonWebKey(_accessTokenJwkJson);
                    return [jwk];
                }
            };
            // Align outbound claim type naming with our maps
            parameters.NameClaimType = JwtRegisteredClaimNames.Sub;

            // Inbound claim mapping is off so short names such as sid and client_id keep their JWT
            // names, which the claim lookups below depend on.
            var handler = new JwtSecurityTokenHandler
            {
                MapInboundClaims = false
            };

            // Throws when any standard check fails; the catch blocks turn that into a result.
            var principal = handler.ValidateToken(accessToken, parameters, out var validatedToken);

            // Optional custom checks
            var tokenJwt = validatedToken as JwtSecurityToken;
            if (tokenJwt is null)
            {
                return new(false, null, null, "Invalid token type");
            }

            // token_type must be access_token
            var tokenType = tokenJwt.Claims.FirstOrDefault(c => c.Type == "token_type")?.Value;
            if (!string.Equals(tokenType, "access_token", StringComparison.OrdinalIgnoreCase))
            {
                return new(false, null, null, "token_type must be 'access_token'");
            }

            var aud = tokenJwt.Claims.FirstOrDefault(c => c.Type == JwtRegisteredClaimNames.Aud)?.Value;
            // Only the first aud claim is compared, ordinally, so a token listing several
            // audiences passes only if the expected one comes first.
            if (!string.Equals(aud, _audience, StringComparison.Ordinal))
            {
                return new(false, null, null, $"Invalid aud. Expected '{_audience}' but got '{aud}'");
            }

            var clientId = tokenJwt.Claims.FirstOrDefault(c => c.Type == "client_id")?.Value;
            var sessionId = tokenJwt.Claims.FirstOrDefault(c => c.Type == "sid")?.Value;

            if (string.IsNullOrWhiteSpace(clientId))
            {
                return new(false, null, sessionId, "Missing client_id claim");
            }
            if (string.IsNullOrWhiteSpace(sessionId))
            {
                return new(false, clientId, null, "Missing sid claim");
            }

            return new(true, clientId, sessionId, null);
        }
        catch (SecurityTokenExpiredException)
        {
            // This catch sits before the broader validation catch, whose exception type it derives
            // from, so expiry gets its own fixed message.
            return new(false, null, null, "Expired");
        }
        catch (SecurityTokenValidationException ex)
        {
            return new(false, null, null, ex.Message);
        }
        catch (Exception ex)
        {
            // Other failures, such as a failed discovery fetch, also surface as invalid results
            // carrying the exception message.
            return new(false, null, null, ex.Message);
        }
    }
}
