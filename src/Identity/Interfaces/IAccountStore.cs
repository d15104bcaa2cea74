#pragma warning disable CS1591

namespace Identity.Interfaces;

/// <summary>
/// Accounts and their password-change tokens. The token in question is the one the current request carries
/// (parameter "token").
/// </summary>
public interface IAccountStore
{
    /// <summary>Lebensdauer ausgestellter Tokens in Sekunden.</summary>
    int ExpiresIn { get; }

    Task<PasswordChangeToken> GetChangeTokenAsync();

    /// <summary>Setzt das neue Passwort, wenn Token und returnUrl zusammenpassen, und verbraucht den Token.</summary>
    Task<PasswordChangeToken> ChangePasswordAndVerifyTokenAsync(string token, string returnUrl, string? newPassword);
}

/// <summary>
/// A password-change token as stored; an unknown or expired token is not valid.
/// </summary>
public sealed record PasswordChangeToken(string? Token, string? ReturnUrl, string? AllowedLogin, string? AllowedUser, bool IsValid)
{
    public static PasswordChangeToken Invalid { get; } = new(null, null, null, null, false);

    public bool IsValidPair(string token, string returnUrl) => IsValid && Token == token && ReturnUrl == returnUrl;
}
