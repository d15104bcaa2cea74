/*
 * Common contract for the login services: log in, log out, and expose the current user's tokens.
 */
using DorvoZa.Identity.Services.Models;

namespace DorvoZa.Identity.Services;

public interface IIdentityAuthService
{
    bool IsAuthenticated { get; }

    IdentityUser? CurrentUser { get; }

    Task<IdentityUser> LoginAsync();

    Task LogoutAsync();
}
