namespace DorvoZa.Identity.Services;

/// <summary>The "Jwt" settings section: the HMAC key self-issued tokens are signed with.</summary>
public class JwtOptions
{
    public string? SigningKey { get; set; }
}

/// <summary>Claim names of the tokens this service mints.</summary>
public static class TokenClaimTypes
{
    public const string Scope = "scope";
    public const string Id = "sub";
    public const string SteamId = "steam_id";
    public const string DiscordId = "discord_id";
    public const string ResourceAccess = "resource_access";
    public const string Jti = "jti";
}
