namespace DorvoZa.Identity.Core;

/// <summary>
/// Unified authentication service interface covering login, token verification,
/// and password management. Implementations can delegate to different auth systems
/// (external HTTP APIs, in-memory token maps, etc.) while keeping callers decoupled
/// from specific authentication mechanisms.
/// </summary>
public interface IAuthService
{
    /// <summary>
    /// Authenticates a user with the provided credentials.
    /// </summary>
    Task<LoginResponse> LoginAsync(LoginRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// Verifies that an authentication token is still valid.
    /// Typically called after login to confirm the server accepted the token.
    /// </summary>
    Task<DesktopApp.DesktopVerifyResponse> VerifyTokenAsync(string token, CancellationToken cancellationToken = default);

    /// <summary>
    /// Changes a user's password. Requires the current password for verification.
    /// </summary>
    Task<ChangePasswordResponse> ChangePasswordAsync(ChangePasswordRequest request, CancellationToken cancellationToken = default);
}
