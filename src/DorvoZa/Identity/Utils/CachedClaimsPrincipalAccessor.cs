using System.Collections.Concurrent;
using System.Security.Claims;
using Microsoft.IdentityModel.JsonWebTokens;

namespace DorvoZa.Identity.Utils;

internal sealed class CachedClaimsPrincipalAccessor
{
    private readonly ConcurrentDictionary<Guid, ClaimsPrincipal> _cache = new();

    /**
     * Returns the cached claims or reads from JWT.
     * If the claims are read from the JWT, this method will update the cache.
     */
    public ClaimsPrincipal GetClaimsPrincipal(Guid id, string jwt)
    {
        // The factory may run more than once for the same id under concurrent calls, but only one
        // principal is stored. Later calls ignore jwt, so a changed token for a cached id is never
        // reread.
        return _cache.GetOrAdd(id, _ =>
        {
            var t = new JsonWebToken(jwt);
            return new ClaimsPrincipal(new ClaimsIdentity(t.Claims));
        });
    }

    public void ClearCache()
    {
        _cache.Clear();
    }
}
