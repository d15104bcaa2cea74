namespace DorvoZa.Core.Identity.Models;

/// <summary>The signed-in user, read from the identity token.</summary>
public record Profile(string Name, string UserName, string Email);
