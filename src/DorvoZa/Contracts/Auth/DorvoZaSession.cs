using System.Security.Claims;

namespace DorvoZa.Contracts.Auth;

/// <summary>Where a login came from.</summary>
public enum LoginSource
{
    BattleNet,
    Google,
    Discord,
    Steam,
    Blizzard
}

/// <summary>A signed-in session: a short-lived access token and the refresh token that renews it.</summary>
public class DorvoZaSession
{
    public string AccessToken { get; set; } = "";
    public string RefreshToken { get; set; } = "";
    public DateTimeOffset ExpiresAt { get; set; }
}

/// <summary>What the server knows about a login: its claims, where it goes back to, its refresh token and source.</summary>
public class DorvoZaToken
{
    public List<Claim> Claims { get; set; } = [];
    public string DestinationUri { get; set; } = "";
    public string? RefreshToken { get; set; }
    public LoginSource Source { get; set; }
}

/// <summary>The Blizzard logins waiting for the WoW addon.</summary>
public class DorvoZaWowSession
{
    public List<WowLogin> WowSessions { get; set; } = [];
}

public class WowLogin
{
    /// <summary>The battle tag of the login.</summary>
    public string ClientToken { get; set; } = "";
    /// <summary>SHA-256 (hex) of the key that completes the login; the key itself is never listed.</summary>
    public string ServerToken { get; set; } = "";
}

public class TokenRequest
{
    public string AccessToken { get; set; } = "";
    public string RefreshToken { get; set; } = "";
}
