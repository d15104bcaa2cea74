/*
 * Holds the client IDs, scopes, redirect addresses and provider base addresses that the login
 * services read. Authority and AuthUrl are settable properties so they can be changed at run time;
 * the rest are compile-time constants.
 */
namespace DorvoZa.Identity.Services;

public static class AdminConsts
{
    public const string Scopes = "openid profile email manage-services offline_access";
    public const string ResponseType = "code";

    // IdentityServer
    public static string Authority { get; set; } = "https://localhost:5999";
    public const string ClientDirectUrl = "https://localhost:5998";

    public const string DesktopClientId = "remote-admin-desktop";
    public const string WebClientId = "remote-admin-web";

    /// <summary>
    /// Same value as Auth0Callback, and both must match the prefix Auth0LocalServer listens on,
    /// minus its trailing slash; otherwise the browser redirect never reaches the listener.
    /// </summary>
    public const string DesktopCallback = "http://127.0.0.1:7979/callback";
    public const string WebRedirectUrl = $"{ClientDirectUrl}/";

    // Auth0
    public const string AuthDomain = "auth.dorvoza.example";

    /// <summary>
    /// Base address of the hosted provider (discovery and userinfo); a setting so it can point elsewhere.
    /// </summary>
    public static string AuthUrl { get; set; } = $"https://{AuthDomain}";

    public const string Auth0Callback = "http://127.0.0.1:7979/callback";

    public const string Ida1ApiUrl = "https://api.domain.com";
    public const string Ida2ApiUrl = "https://api.domain.com";
}
