/*
 * Immutable record carrying a password-reset token, return address and user details. It counts as
 * valid only when both Token and ReturnUrl are non-blank.
 */
#pragma warning disable CS1591

namespace Identity.Authentication;

public sealed record ResetPasswordViewModel
{
    public string? Token { get; init; }
    public string? ReturnUrl { get; init; }
    public string? Website { get; init; }

    public string? RolName { get; init; }
    public string? UserName { get; init; }
    public string? AllowedUsername { get; init; }

    /// <summary>Gibt an, ob der der angegebene Token valide ist.</summary>
    public bool IsValid => !string.IsNullOrWhiteSpace(Token) && !string.IsNullOrWhiteSpace(ReturnUrl);
}
