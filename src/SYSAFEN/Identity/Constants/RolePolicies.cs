namespace SYSAFEN.Identity.Constants;

/// <summary>
/// Role and policy name constants for role-based authorization.
/// </summary>
public static class RolePolicies
{
    public const string Administrators = "Administrators";
    public const string Operators = "Operators";
    public const string Viewers = "Viewers";
    /// <summary>
    /// These two are policy names, unlike the three role names above them.
    /// </summary>
    public const string CanRunDeviceWeb = "CanRunDeviceWeb";
    public const string CanRunWorkerClient = "CanRunWorkerClient";
}
