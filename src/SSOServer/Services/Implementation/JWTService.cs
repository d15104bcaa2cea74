/*
 * Issues and verifies HS256 JWTs signed with a symmetric key decoded from the base64 Secret
 * option. IssueJWT builds a descriptor valid for eight hours with claims taken from the
 * application and optional user id. It signs the token and then validates it with the same
 * parameters VerifyJWT uses, so a broken key fails at issue time. VerifyJWT checks signature and
 * lifetime but not issuer or audience, and requires the result to be a JwtSecurityToken. Options
 * are read once at construction, so an instance keeps the secret it started with.
 */
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Tokens;
using Serilog;
using Serilog.Context;
using SSOServer.Data;
using SSOServer.Data.Options;
using SSOServer.Models;
using SSOServer.Services.Internal;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;

namespace SSOServer.Services.Implementation;

public class JWTService(IOptionsMonitor<AuthenticationOptions> options) : IJWTService
{
    #region Private Members
    /// <summary>
    /// Duration for which an acess token is valid for
    /// </summary>
    private const int ExpiresInHours = 8;

    private readonly JwtSecurityTokenHandler _jwtTokenHandler = new();

    /// <summary>
    /// CurrentValue is captured when the service is constructed, so a Secret change reaches only
    /// instances created afterwards.
    /// </summary>
    private readonly AuthenticationOptions _options = options.CurrentValue;

    /// <summary>
    /// Generate signing token credentials
    /// </summary>
    private SigningCredentials SigningCredentials =>
        new(new SymmetricSecurityKey(Convert.FromBase64String(_options.Secret)), SecurityAlgorithms.HmacSha256);
    #endregion Private Members

    #region IJWTService Implementation
    public string IssueJWT(Application application, int? userId)
    {
        // Tags log events written during this call with the service's module name.
        using var logContext = LogContext.PushProperty("Module", $"{nameof(JWTService)}");

        var token = _jwtTokenHandler.CreateJwtSecurityToken(BuildSecurityToken(application, userId));

        // Validating the freshly signed raw token means an undecodable or wrong key throws here,
        // before any token is logged or returned.
        _jwtTokenHandler.ValidateToken(token.RawData, BuildTokenValidationParameters(), out _);

        // Log that we issued a token
        Log.Information(
            $"Token issuance for appliation '{application.Name}' " +
            $"userId '{userId?.ToString() ?? "application"}'");

        // WriteToken returns the compact header.payload.signature string.
        return _jwtTokenHandler.WriteToken(token);
    }

    public JwtSecurityToken VerifyJWT(string jwt)
    {
        using var logContext = LogContext.PushProperty("Module", $"{nameof(JWTService)}");

        // ValidateToken throws on a bad signature or an expired token, with the library's default
        // five-minute clock skew.
        var principle = _jwtTokenHandler.ValidateToken(jwt, BuildTokenValidationParameters(), out var validatedToken);
        // A principal without an identity is treated as invalid.
        _ = principle.Identity ?? throw new SecurityTokenException();
        // Any validated token that is not a JwtSecurityToken is rejected, so callers always get
        // JWT claims.
        if (validatedToken is not JwtSecurityToken token) throw new SecurityTokenException();

        return token;
    }
    #endregion IJWTService Implementation

    #region Private Methods
    private SecurityTokenDescriptor BuildSecurityToken(Application application, int? userId)
    {
        var notBefore = DateTime.UtcNow;
        // For a token issued at 10:00 UTC, expiry is 18:00 UTC.
        var expires = DateTime.UtcNow.AddHours(ExpiresInHours);

        var claims = BuildTokenRequestClaims(application, userId);
        // Each read of SigningCredentials decodes Secret anew, and Convert.FromBase64String throws
        // FormatException if it is not valid base64.
        var signingCredentials = SigningCredentials;

        return new SecurityTokenDescriptor
        {
            Subject = new ClaimsIdentity(claims),
            NotBefore = notBefore,
            Expires = expires,
            SigningCredentials = signingCredentials
        };
    }

    private IEnumerable<Claim> BuildTokenRequestClaims(Application application, int? userId)
    {
        // Department is written as its decimal text; department 12 yields "12".
        var defaultClaims = new List<Claim>
        {
            new(Claims.DepartmentClaim, application.Department.ToString()),
            new(Claims.ApplicationClaim, application.Name)
        };

        // Application-only tokens carry no id claim, matching the "application" label in the
        // issuance log.
        if (userId is not null)
            defaultClaims.Add(new Claim(Claims.IdClaim, userId.ToString()!));

        // The policy claim value is whatever the Policy object's ToString returns.
        if(application.Policy is not null)
            defaultClaims.Add(new Claim(Claims.PolicyClaim, application.Policy.ToString()));

        // Organisation level claims are hard coded here, this is the one endpoint
        //  that is aware of organisation level claims.

        if (Enum.TryParse<OrganisationLevel>(userId?.ToString(),  out var level))
        {
            // Enum.TryParse accepts any numeric string, even one that is not a defined member, so
            // userId 42 always adds a claim: the member name if 42 is defined, otherwise "42"; a
            // null userId parses nothing and adds no claim.
            defaultClaims.Add(new Claim(Claims.OrganisationLevel, level.ToString()));
        }

        return defaultClaims;
    }

    private TokenValidationParameters BuildTokenValidationParameters()
    {
        // The same decoded secret serves as both the signing key and the decryption key, so
        // issuing and verifying agree only while both use the same Secret.
        var tokenDecryptionKey = SigningCredentials.Key;
        return new TokenValidationParameters
        {
            ValidateIssuer = false,
            ValidateAudience = false,
            ValidateLifetime = true,
            ValidateIssuerSigningKey = true,
            IssuerSigningKey = tokenDecryptionKey,
            TokenDecryptionKey = tokenDecryptionKey
        };
    }
    #endregion Private Methods
}
