/*
 * Same shape as DesktopAuthResponse: error, access and refresh tokens, and a ClaimsPrincipal that
 * starts empty.
 */
using System.Security.Claims;

namespace DorvoZa.Identity.Services.Models;

public class DesktopAuthResult
{
    public string? Error { get; set; }

    public string? AccessToken { get; set; }
    public string? RefreshToken { get; set; }

    public ClaimsPrincipal Claims { get; set; } = new();
}
