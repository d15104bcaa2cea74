namespace DorvoZa.Identity;

public sealed class IdentityConfig
{
    public string Authority { get; init; } = "https://identity.dorvoza.example";
    // Public client (loopback + PKCE)
    public string ClientId { get; init; } = "dorvoza-desktop";
    /// <summary>
    /// If this is blank or whitespace, IdentityClient falls back to "openid offline_access".
    /// </summary>
    public string Scopes { get; init; } = "openid offline_access";

    // Default loopback redirect target (server uses /callback)
    public string RedirectUri { get; init; } = Defaults.DefaultRedirectUri;

    /// <summary>
    /// Builds a fresh instance on each access, so no caller shares one.
    /// </summary>
    public static IdentityConfig Default => new();
}
