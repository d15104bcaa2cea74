/*
 * Registers entitlement endpoints on the route builder: here it maps no routes and hands the
 * builder back unchanged for chaining.
 */
using System.Security.Claims;
using DorvoZa.Proxy.Entitlements.Application;
using Duende.IdentityModel;

namespace DorvoZa.Proxy.Entitlements.Api;

public static class EntitlementEndpoints
{
    public static IEndpointRouteBuilder MapEntitlementsEndpoints(this IEndpointRouteBuilder endpoints)
    {
        return endpoints;
    }
}
