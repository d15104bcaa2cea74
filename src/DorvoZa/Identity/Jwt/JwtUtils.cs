/*
 * Reads the expiry of a JWT and reports how long remains until it, in milliseconds. The string
 * overload parses the token through ReadToken and delegates to the token overload.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Net.Http.Headers;
using System.Security.Claims;
using Microsoft.IdentityModel.Logging;

namespace DorvoZa.Identity.Jwt;

public partial class JwtUtils
{
    public static long GetWhenTokenExpired(string token)
    {
        var jwtToken = ReadToken(token);

        return GetWhenTokenExpired(jwtToken);
    }

    public static long GetWhenTokenExpired(JwtSecurityToken jwtToken)
    {
        // First throws InvalidOperationException when the token has no exp claim.
        var expireClaim = jwtToken.Claims.First(c => c.Type == JwtRegisteredClaimNames.Exp);

        var exp = long.Parse(expireClaim.Value);

        var expireTime = DateTimeOffset.FromUnixTimeSeconds(exp);
        var timeRemaining = (expireTime - DateTimeOffset.UtcNow).TotalMilliseconds;

        // Negative once the token has expired: exp 30 seconds ahead gives about 30000, 30 seconds
        // past gives about -30000.
        return (long)timeRemaining;
    }
}
