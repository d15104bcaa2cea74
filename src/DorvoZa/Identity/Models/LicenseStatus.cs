namespace DorvoZa.Identity.Models;

/// <summary>
/// License status (Trial or Active).
/// </summary>
public enum LicenseStatus
{
    Trial,
    Active
}
