namespace DorvoZa.Identity.Settings;

/// <summary>Settings of the game-addon account server (section "GameAddon").</summary>
public class GameAddonSettings
{
    /// <summary>Key the session tokens are signed with (HMAC-SHA256 of its SHA-256); empty: a new key per start.</summary>
    public string SigningKey { get; set; } = "";
    /// <summary>Key of the host URL in session tokens (see HashUtility); empty: a new key per start.</summary>
    public string HostKey { get; set; } = "";
    /// <summary>The client front ends a login may go back to; the first is the default.</summary>
    public List<string> FrontendUrls { get; set; } = [];
    public OAuthProviderSettings BattleNet { get; set; } = new();
    public OAuthProviderSettings Google { get; set; } = new();
    public OAuthProviderSettings Discord { get; set; } = new();
    public OAuthProviderSettings Blizzard { get; set; } = new();
    /// <summary>Steam's OpenID 2.0 endpoint.</summary>
    public string SteamOpenIdEndpoint { get; set; } = "";
}

/// <summary>An OAuth 2.0 sign-in service (authorization code with PKCE).</summary>
public class OAuthProviderSettings
{
    public string ClientId { get; set; } = "";
    public string ClientSecret { get; set; } = "";
    public string AuthorizationEndpoint { get; set; } = "";
    public string TokenEndpoint { get; set; } = "";
    public string UserInfoEndpoint { get; set; } = "";
    public string Scope { get; set; } = "";
}
