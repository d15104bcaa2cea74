using DorvoZa.Contracts.Auth;

namespace DorvoZa.Api.Auth;

/// <summary>What a session token of the game-addon server carries about its user.</summary>
public class AuthPayload
{
    public string UserId { get; set; } = "";
    public string? Username { get; set; }
    public LoginSource? Source { get; set; }
    /// <summary>The encrypted destination URL of the login (see HashUtility).</summary>
    public string? Host { get; set; }

    public static AuthPayload Create(string userId, string? username = null) => new() { UserId = userId, Username = username };
}
