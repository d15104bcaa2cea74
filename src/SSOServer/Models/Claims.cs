namespace SSOServer.Models;

/// <summary>
/// Claim types of the tokens this provider issues.
/// </summary>
public static class Claims
{
    public const string DepartmentClaim = "department";
    public const string ApplicationClaim = "application";
    public const string IdClaim = "id";
    public const string PolicyClaim = "policy";
    public const string OrganisationLevel = "organisation_level";
}
