using System.Security.Claims;
using DorvoZa.Contracts.Auth;
using DorvoZa.Identity.Services.Implementations;
using DorvoZa.Utility.Constants;

namespace DorvoZa.Identity.Authorization.Validator;

/// <summary>A checked token: its identity and login source, both null when the token is not valid.</summary>
public record JwtValidationResult(ClaimsIdentity? Identity, LoginSource? Source);

public interface IJwtValidator
{
    Task<JwtValidationResult> ValidateToken(string jwt);
}

/// <summary>Checks a session token of this server (signature, issuer, audience, lifetime).</summary>
public class JwtValidator(SessionIssuer issuer) : IJwtValidator
{
    public async Task<JwtValidationResult> ValidateToken(string jwt)
    {
        var identity = await issuer.ReadAsync(jwt, validateLifetime: true);
        if (identity is null) return new JwtValidationResult(null, null);
        return new JwtValidationResult(identity,
            Enum.TryParse<LoginSource>(identity.FindFirst(Claims.Source)?.Value, out var source) ? source : null);
    }
}
