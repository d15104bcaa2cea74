/*
 * Outcome of a login: tokens and claims on success, or ErrorMessage on failure, which
 * Auth0AuthService checks before reading the tokens. Claims starts as an empty list.
 */
using System.Security.Claims;
using Duende.IdentityModel.Client;

namespace DorvoZa.Identity.Services.Models;

public class LoginResult
{
    public string? AccessToken { get; set; }
    public string? IdToken { get; set; }
    public string? RefreshToken { get; set; }
    public List<ClaimDto> Claims { get; set; } = new();
    public string? ErrorMessage { get; set; }
}
