namespace DorvoZa.Identity.Configuration;

/// <summary>
/// Sign-in settings of the logbook client; BaseServerAddress is the logbook service.
/// </summary>
public class IdentityServiceOptions
{
    public static string BaseServerAddress { get; set; } = "https://logbook-service.example";

    /// <summary>
    /// Must be the address DefaultSystemBrowser listens on (127.0.0.1:45000, path /sso).
    /// </summary>
    public string RedirectUri { get; set; } = "http://127.0.0.1:45000/sso";
    public string Authority { get; set; } = "";
    public string ClientId { get; set; } = "";

    /// <summary>
    /// Logbooks are only fetched for a token whose scope holds "logbook".
    /// </summary>
    public string Scope { get; set; } = "openid profile logbook offline_access";
}
