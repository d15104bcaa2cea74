namespace DorvoZa.Auth.Models;

/// <summary>
/// The signed-in user's access token as PersistentTokenStorage keeps it (auth-token.json).
/// </summary>
public class AuthToken
{
}

/// <summary>
/// The refresh token answer as PersistentTokenStorage keeps it (refresh-token.json); UserName tells
/// whose token it is.
/// </summary>
public class AuthenticatorRefreshTokenResponse
{
    public string? UserName { get; set; }
}
