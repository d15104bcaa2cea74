using System.Security.Claims;

namespace Identity.Connector.Entitlements.Api;

public static class ClaimsPrincipalExtensions
{
    /// <summary>The value of the first claim of this type, or null.</summary>
    public static string? GetClaimValue(this ClaimsPrincipal principal, string claimType) =>
        principal.FindFirst(claimType)?.Value;
}
