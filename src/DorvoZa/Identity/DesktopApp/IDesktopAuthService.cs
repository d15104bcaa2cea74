namespace DorvoZa.Identity.DesktopApp;

/// <summary>
/// Authentication service contract for the desktop management API.
/// Implementations authenticate users against backend systems (e.g., Central-Identity)
/// and manage user credentials.
/// </summary>
public interface IDesktopAuthService
{
    /// <summary>
    /// Authenticates a user with email and password.
    /// Returns login result with JWT token on success, or error details on failure.
    /// </summary>
    Task<DesktopLoginResponse> LoginAsync(DesktopLoginRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// Verifies if an authentication token is still valid (server-side confirmation).
    /// Returns success indicator — no verification code needed since account/instance
    /// identification is carried by the JWT payload.
    /// </summary>
    Task<bool> VerifyTokenAsync(string token, CancellationToken cancellationToken = default);

    /// <summary>
    /// Changes a user's password. Requires the current password for validation.
    /// </summary>
    Task<DesktopChangePasswordResponse> ChangePasswordAsync(DesktopChangePasswordRequest request,
        CancellationToken cancellationToken = default);
}
