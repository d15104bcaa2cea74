/*
 * Error text and tokens of a desktop login, plus a ClaimsPrincipal that starts empty rather than
 * null.
 */
using System.Security.Claims;

namespace DorvoZa.Identity.Services.Models;

public class DesktopAuthResponse
{
    public string? Error { get; set; }

    public string? AccessToken { get; set; }
    public string? RefreshToken { get; set; }

    public ClaimsPrincipal Claims { get; set; } = new();
}
