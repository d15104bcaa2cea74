/*
 * Holds configuration listing the email domains that are allowed, with four set by default.
 */
namespace DorvoZa.Identity.Models;

/// <summary>
/// Allowed email domains.
/// </summary>
public sealed class IdentityOptions
{
    public string[] AllowedDomains { get; set; } = { "northwind.example", "northwind-mail.example", "northwind-tech.example", "northwind-sg.example" };
}
