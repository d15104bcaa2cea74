/*
 * Exposes an authorized GET /userinfo route that resolves the caller's subject claim to a local
 * user id through EntitlementService.
 */
using System.Security.Claims;
using Identity.Connector.Entitlements.Application;
using Duende.IdentityModel;

namespace Identity.Connector.Entitlements.Api;

public static class EntitlementEndpoints
{
    public static IEndpointRouteBuilder MapEntitlementsEndpoints(this IEndpointRouteBuilder endpoints)
    {
        endpoints.MapGet("/userinfo", async (ClaimsPrincipal claims, EntitlementService entitlementService) =>
            {
                string id = claims.GetClaimValue(JwtClaimTypes.Subject);
                // A subject with no matching user throws here, so the request fails instead of
                // reaching the empty 200 response.
                string userId = entitlementService.GetUserIdByVendorUserId(id);

                return Results.Ok();
            })
            .RequireAuthorization();

        return endpoints;
    }
}
