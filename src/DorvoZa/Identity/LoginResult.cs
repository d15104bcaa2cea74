/*
 * Holds a login outcome; Failure fills only the error, with empty strings elsewhere and a null
 * expiry.
 */
namespace DorvoZa.Identity;

public sealed record LoginOutcome(bool Success, string Error, string AccessToken, string RefreshToken, DateTime? AccessTokenExpiryUtc, string Sub, string Email, string Name)
{
    public static LoginOutcome Failure(string error) => new(false, error, "", "", null, "", "", "");
}
