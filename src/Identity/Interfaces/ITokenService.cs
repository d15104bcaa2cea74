using System.Security.Claims;
#pragma warning disable CS1591

namespace Identity.Interfaces;

public interface ITokenService
{
    Task<string> CreateAccessTokenAsync(IEnumerable<Claim> claims, bool includeJwtId);

    /// <summary>A token for the user the current request has authenticated.</summary>
    Task<string> CreateTokenAsync();
}

public interface ITokenClaimsService
{
    IEnumerable<Claim> GetClientClaims(MwlClient client);

    IEnumerable<Claim> GetUserClaims(MwlUser user);
}
