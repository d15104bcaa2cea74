/*
 * Validates JWT access tokens against an OpenID Connect issuer whose signing keys come from its
 * discovery document. The constructor points a configuration manager at that document. Each
 * ValidateToken call fetches the configuration, then tries the token once per scope, expecting the
 * public audience with the scope appended. A token is accepted for the first scope where
 * signature, issuer and audience pass, its header type is at+jwt and more than a minute is left
 * before expiry; the identity is then wrapped in a ClaimsPrincipal, otherwise null is returned.
 */
using System.Security.Claims;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Protocols;
using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.Identity.Jwt;

public class IdentityTokenValidator
{
    string _issuer;
    string _publicAudience;
    ConfigurationManager<OpenIdConnectConfiguration> _configurationManager;
    
    public IdentityTokenValidator(string issuer, string publicAudience)
    {
        _issuer = issuer;
        _publicAudience = publicAudience;

        _configurationManager =
            new ConfigurationManager<OpenIdConnectConfiguration>(
                $"{_issuer}/.well-known/openid-configuration",
                new OpenIdConnectConfigurationRetriever());
    }
    
    public async Task<ClaimsPrincipal?> ValidateToken(string token, string[] scopes, string method = "POST")
    {
        var cfg = await _configurationManager.GetConfigurationAsync();

        var parameters = new TokenValidationParameters
        {
            ValidIssuer = _issuer,
            ValidAudience = _publicAudience,
            IssuerSigningKeys = cfg.SigningKeys,
            
            NameClaimType = JwtRegisteredClaimNames.Sub,
            RoleClaimType = JwtRegisteredClaimNames.UniqueName,
        };

        foreach (var scope in scopes)
        {
            // The scope is appended with no separator, so a public audience of "api." and the
            // scope "read" expect the audience "api.read".
            parameters.ValidAudience = _publicAudience + scope;
            try
            {
                var handler = new JsonWebTokenHandler();
                var result = await handler.ValidateTokenAsync(token, parameters);

                if (!result.IsValid)
                {
                    continue;
                }

                if (result.SecurityToken is not JsonWebToken at)
                {
                    continue;
                }

                var typ = at.Typ;
                if (!string.Equals(typ, "at+jwt", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                long? exp = at.TryGetPayloadValue<long>(JwtRegisteredClaimNames.Exp, out var expValue) ? expValue : null;
                // Adds a 60-second margin: with exp 1000 and the current time 950, now becomes
                // 1010 and the token is rejected.
                var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 60;
                if (exp is null || now > exp)
                {
                    continue;
                }

                return new(result.ClaimsIdentity);
            }
            catch
            {
                // A failure for one scope only moves on to the next. Empty scopes, or no scope
                // that passes, give null.
                continue;
            }
        }

        return null;
    }
}
