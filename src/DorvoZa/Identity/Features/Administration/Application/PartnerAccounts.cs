namespace DorvoZa.Identity.Features.Administration.Application;

/// <summary>
/// Role values the administration policies check (see <see cref="AdministrationPolicyNames"/>).
/// </summary>
public static class AdministrationRoles
{
    public const string Oversight = "OversightClaim";
    public const string Partner = "Partner";
    public const string Administrator = "Administrator";
}

/// <summary>
/// Which partner accounts the partner-accounts screen asks for: OmOnly (OM-owned records) or all partners.
/// </summary>
public static class PartnerAccountsClientScopeModes
{
    public const string OmOnly = "om-only";
    public const string AllPartners = "all-partners";
}

public enum AdminAccountStatus
{
    Active,
    Inactive,
    Archived,
}

public enum PartnerAction
{
    Deactivate,
    Reactivate,
    Archive,
}

/// <summary>One row of the partner-accounts screen.</summary>
public sealed class PartnerAccountSummary
{
    public string Id { get; set; } = "";
    public string AnchorProgram { get; set; } = "";
    public string? ContactEmail { get; set; }
    public string? ContactName { get; set; }
    public AdminAccountStatus AccountStatus { get; set; }
    public DateTimeOffset CreatedAt { get; set; }
}

/// <summary>The edit dialog's form.</summary>
public sealed class PartnerAccountEditModel
{
    public string Id { get; set; } = "";
    public string AnchorProgram { get; set; } = "";
    public string? ContactEmail { get; set; }
    public string? ContactName { get; set; }
}
