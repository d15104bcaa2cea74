/*
 * Declares an async check that takes a user principal and an admin principal and returns an
 * AuthResult.
 */
using DorvoZa.Web.Identity.Models;
using System.Security.Claims;

namespace DorvoZa.Web.Identity.Services.Apps
{
    public interface I_AdminAuthService
    {
        Task<AuthResult> UserCanSeeAdminPage(ClaimsPrincipal user, ClaimsPrincipal admin);
    }
}
