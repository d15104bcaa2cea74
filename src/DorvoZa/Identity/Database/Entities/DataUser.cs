using DorvoZa.Contracts.Auth;
using Operations;

namespace DorvoZa.Identity.Database.Entities;

/// <summary>An account of the game-addon server.</summary>
public class DataUser
{
    public string Id { get; set; } = Guid.NewGuid().ToString("N");
    public string? Username { get; set; }
    public string? BattleTag { get; set; }
    /// <summary>Comma-separated roles; every account is a User, an operator adds Admin.</summary>
    public string Roles { get; set; } = global::DorvoZa.Shared.Constants.Roles.User;
    public DateTimeOffset Created { get; set; } = DateTimeOffset.UtcNow;
    public DateTimeOffset? LastLogin { get; set; }
}

/// <summary>An outside account linked to a user (one per source and outside id).</summary>
public class DataConnection
{
    public int Id { get; set; }
    public string UserId { get; set; } = "";
    public LoginSource Source { get; set; }
    public string ExternalId { get; set; } = "";
    public string? Name { get; set; }
}

/// <summary>One login of a user.</summary>
public class LoginHistoryDataUser
{
    public int Id { get; set; }
    public string UserId { get; set; } = "";
    public LoginSource Source { get; set; }
    /// <summary>The outside account id the login used.</summary>
    public string PlayerId { get; set; } = "";
    public DateTimeOffset Time { get; set; } = DateTimeOffset.UtcNow;
}

/// <summary>A Blizzard account id with the battle tag it was last seen with.</summary>
public class DataBlizzardPlayerId
{
    public int Id { get; set; }
    public string PlayerId { get; set; } = "";
    public string BattleTag { get; set; } = "";
}

/// <summary>A refresh token (stored as its SHA-256) of a session.</summary>
public class DataRefreshToken
{
    public string TokenHash { get; set; } = "";
    public string UserId { get; set; } = "";
    public DateTimeOffset Expires { get; set; }
    public bool Revoked { get; set; }
}

/// <summary>A licence a user holds. The server only reads these; they come from the shop's side.</summary>
public class DataLicense
{
    public int Id { get; set; }
    public string UserId { get; set; } = "";
    public LicenseType Type { get; set; }
    public DateTimeOffset ExpiresAt { get; set; }
    /// <summary>The username the user goes by under this licence.</summary>
    public string? Username { get; set; }
}

/// <summary>An e-mail address's request for an upload token.</summary>
public class DataProviderRequest
{
    public string Email { get; set; } = "";
    public ProviderRequestStatus Status { get; set; }
    public string? Token { get; set; }
}

public enum ProviderRequestStatus
{
    Pending,
    Approved,
    Rejected
}
