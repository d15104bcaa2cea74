namespace DorvoZa.Identity.Features.Administration.Application;

/// <summary>
/// These values are policy names and must match the names used when the policies are registered.
/// </summary>
public static class AdministrationPolicyNames
{
    // MainTainerOnly is satisfied by the OversightClaim group role claim.
    // Use OversightClaim for role-gated enforcement.
    public const string MainTainerOnly = "MainTainerOnly";

    public const string PartnerOrOversight = "PartnerOrOversight";
    public const string AdministratorOrOversight = "AdministratorOrOversight";
}
