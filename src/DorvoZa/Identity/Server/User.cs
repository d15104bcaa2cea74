using Microsoft.AspNetCore.Identity;

namespace DorvoZa.Identity.Server;

/// <summary>An ASP.NET Identity account of the OAuth interaction (password) login, with its crew.</summary>
public class User : IdentityUser
{
    public string? Team { get; set; }
}

public class OAuthResponse
{
    public bool Valid { get; set; }
    public string Name { get; set; } = "";
    public string AccessToken { get; set; } = "";
    public string RefreshToken { get; set; } = "";
    public string IdToken { get; set; } = "";
    public DateTime Expires { get; set; }
    public string Id { get; set; } = "";
    public string Message { get; set; } = "";
    public string Team { get; set; } = "";
    public string Permissions { get; set; } = "";
}
