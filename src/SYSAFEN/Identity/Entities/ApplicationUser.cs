/*
 * Extends the ASP.NET Core Identity user with profile names, creation and last-login times, and an
 * active flag.
 */
using Microsoft.AspNetCore.Identity;

namespace SYSAFEN.Identity.Entities;

/// <summary>
/// Application user extending ASP.NET Core Identity.
/// </summary>
public class ApplicationUser : IdentityUser
{
    public string? DisplayName { get; set; }
    public string? FirstName { get; set; }
    public string? LastName { get; set; }
    public DateTime CreatedAt { get; set; }
    public DateTime? LastLoginAt { get; set; }
    /// <summary>
    /// New users start active unless set otherwise.
    /// </summary>
    public bool IsActive { get; set; } = true;
}
