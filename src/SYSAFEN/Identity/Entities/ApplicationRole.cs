using Microsoft.AspNetCore.Identity;

namespace SYSAFEN.Identity.Entities;

/// <summary>
/// Application role extending ASP.NET Core Identity with additional metadata.
/// </summary>
public class ApplicationRole : IdentityRole
{
    public string? Description { get; set; }
    public bool IsSystemRole { get; set; }
    /// <summary>
    /// Has no default, so it stays DateTime.MinValue unless assigned.
    /// </summary>
    public DateTime CreatedAt { get; set; }
}
