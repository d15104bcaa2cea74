/*
 * Records for login and password-change requests and results; trailing optional fields default to
 * null or false when omitted.
 */
namespace DorvoZa.Identity.Core;

public record LoginRequest(string Email, string Password);
public record LoginResponse(bool Success, string? Token, string? Message, string? ErrorCode = null, string? Id = null, bool IsAdmin = false);

public record ChangePasswordRequest(string Email, string CurrentPassword, string NewPassword);
public record ChangePasswordResponse(bool Success, string? Message, string? ErrorCode = null);
