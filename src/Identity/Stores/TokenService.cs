using Identity.Interfaces;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using System.Security.Claims;
using System.Security.Cryptography;
#pragma warning disable CS1591

namespace Identity.Stores;

/// <summary>
/// Issues HS256 access tokens with the key of the setting QuickAuth:SigningKey (Base64), or a key made for this
/// process when none is set; they live <see cref="IAccountStore.ExpiresIn"/> seconds.
/// </summary>
public class TokenService(IAccountStore accounts, IHttpContextAccessor httpContextAccessor, IConfiguration configuration) : ITokenService
{
    private static readonly byte[] ProcessKey = RandomNumberGenerator.GetBytes(32);

    public Task<string> CreateAccessTokenAsync(IEnumerable<Claim> claims, bool includeJwtId)
    {
        var all = claims.ToList();
        if (includeJwtId) all.Add(new Claim(JwtRegisteredClaimNames.Jti, Guid.NewGuid().ToString("N")));
        var key = configuration["QuickAuth:SigningKey"] is { Length: > 0 } configured ? Convert.FromBase64String(configured) : ProcessKey;
        return Task.FromResult(new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
        {
            Subject = new ClaimsIdentity(all),
            Expires = DateTime.UtcNow.AddSeconds(accounts.ExpiresIn),
            SigningCredentials = new SigningCredentials(new SymmetricSecurityKey(key), SecurityAlgorithms.HmacSha256),
        }));
    }

    public Task<string> CreateTokenAsync() =>
        CreateAccessTokenAsync(httpContextAccessor.HttpContext!.User.Claims, true);
}

public class TokenClaimsService : ITokenClaimsService
{
    public IEnumerable<Claim> GetClientClaims(MwlClient client) =>
        client.Scopes.Select(s => new Claim("scope", s.Name)).Prepend(new Claim("client_id", client.Id));

    public IEnumerable<Claim> GetUserClaims(MwlUser user) =>
        [new Claim("sub", user.Id.ToString()), new Claim("name", user.Login)];
}
