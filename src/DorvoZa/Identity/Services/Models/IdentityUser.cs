/*
 * Tokens kept by the auth services; IsAuthenticated checks only AccessToken.
 */
namespace DorvoZa.Identity.Services.Models;

public class IdentityUser
{
    public string? AccessToken { get; set; }
    public string? IdToken { get; set; }
    public string? RefreshToken { get; set; }
}
