namespace DorvoZa.Identity.DesktopApp;

/// <summary>
/// Login request payload sent by clients to authenticate.
/// </summary>
public record DesktopLoginRequest(string Email, string Password);

/// <summary>
/// Login response returned to the client after successful authentication.
/// </summary>
public record DesktopLoginResponse(bool Success, string? Token, string? Message,
    string? ErrorCode = null, string? Id = null, bool IsAdmin = false);

/// <summary>
/// Change-password request payload.
/// </summary>
public record DesktopChangePasswordRequest(string Email, string CurrentPassword,
    string NewPassword);

/// <summary>
/// Change-password response returned to the client.
/// </summary>
public record DesktopChangePasswordResponse(bool Success, string? Message,
    string? ErrorCode = null);

/// <summary>
/// Server-side token verification response body.
/// Returned by Central-Identity's /api/auth/verify endpoint.
/// </summary>
public record DesktopVerifyResponse(bool Success, string? Message);
