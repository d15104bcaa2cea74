namespace DorvoZa.V4.Auth;

/// <summary>Tokens kept between launches; ExpiresAt is when the id_token stops being accepted.</summary>
public sealed record StoredTokens(string IdToken, string? AccessToken, string? RefreshToken, string? Scopes, DateTimeOffset ExpiresAt)
{
    /// <summary>True from one minute before ExpiresAt, so a token is refreshed before it runs out.</summary>
    public bool IsExpired => DateTimeOffset.UtcNow >= ExpiresAt.AddMinutes(-1);
}
