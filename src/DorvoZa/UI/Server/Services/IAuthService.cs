using DorvoZa.Cloud.Server.Contracts;
using DorvoZa.UI.Server.Models;

namespace DorvoZa.UI.Server.Services;

/// <summary>
/// Session operations used by the local web service's auth endpoints.
/// </summary>
public interface IAuthService
{
    /// <summary>
    /// Returns the current authentication status without throwing.
    /// </summary>
    Task<AuthStatusResponse> GetAuthStatusAsync(HttpContext context);

    /// <summary>
    /// After OIDC login, validates the user and sets an HttpOnly auth cookie.
    /// </summary>
    Task<AuthState> LoginAsync(HttpContext context, LoginRequest request);

    /// <summary>
    /// Restores a session from the DorvoZa cookie.
    /// </summary>
    Task<AuthState> RestoreSessionAsync(HttpContext context, RestoreRequest request);

    /// <summary>
    /// The access token the live session of the DorvoZa cookie was opened with; null without one.
    /// </summary>
    Task<string?> GetAccessTokenAsync(HttpContext context);

    /// <summary>
    /// Ends the session of the DorvoZa cookie and deletes the cookie.
    /// </summary>
    Task LogoutAsync(HttpContext context);

    /// <summary>
    /// Creates or updates the signed-in user and profile in Cloud.
    /// </summary>
    Task SyncUserProfileAsync(HttpContext context, SyncUserRequest sync);

    /// <summary>
    /// The implementation never returns null, but the contract allows it.
    /// </summary>
    Task<AuthUserInfo?> GetCurrentUserInfoAsync(HttpContext context);
}
