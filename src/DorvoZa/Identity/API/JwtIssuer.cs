/*
 * Issues signed JSON Web Tokens for a user, with issuer, audience and lifetime read from
 * configuration once at construction. The signing credentials come from KeyManagementService on
 * every call.
 */
using System;
using System.Security.Claims;
using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.Identity.API;

public sealed class JwtIssuer
{
    private readonly Services.KeyManagementService _signing;
    private readonly string? _issuer;
    private readonly string? _audience;
    private readonly TimeSpan _tokenLifetime;

    public JwtIssuer(Services.KeyManagementService signing, IConfiguration config)
    {
        _signing = signing;
        _issuer = config["Jwt:Issuer"];
        _audience = config["Jwt:Audience"];
        // A missing or unparsable Jwt:LifetimeHours falls back to one hour. A value such as "0.5"
        // gives 30 minutes. Parsing uses the current culture.
        _tokenLifetime = TimeSpan.FromHours(
            double.TryParse(config["Jwt:LifetimeHours"], out double hours) ? hours : 1);
    }

    public string Issue(string userId, string username)
    {
        // Credentials are fetched per token, so each token uses whatever key the key service
        // currently supplies.
        SigningCredentials credentials = _signing.CreateSigningCredentials();
        JsonWebTokenHandler handler = new();

        // Every token carries the same fixed tier claim "User". Issuer and audience stay null when
        // their configuration keys are absent.
        return handler.CreateToken(new SecurityTokenDescriptor
        {
            Subject = new ClaimsIdentity([
                new Claim("sub", userId),
                new Claim("username", username),
                new Claim("tier", "User"),
            ]),
            Expires = DateTime.UtcNow.AddHours(_tokenLifetime.TotalHours),
            Issuer = _issuer,
            Audience = _audience,
            SigningCredentials = credentials,
        });
    }
}
