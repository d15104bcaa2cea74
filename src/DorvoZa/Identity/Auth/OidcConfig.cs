using Microsoft.Extensions.Configuration;

namespace DorvoZa.Identity.Auth;

/// <summary>
/// The upstream OpenID Connect provider and the broker's HTTPS port, read from the "Oidc" section of
/// appsettings.json beside the program, overridden by environment variables (Oidc__Authority, ...).
/// </summary>
public sealed class OidcConfig
{
    public string Authority { get; set; } = "http://127.0.0.1:5055";
    public string ClientId { get; set; } = "dorvoza-identity";
    public string Scope { get; set; } = "openid profile email offline_access";
    public int HttpsPort { get; set; } = 8443;

    public static OidcConfig Load()
    {
        var configuration = new ConfigurationBuilder()
            .SetBasePath(AppContext.BaseDirectory)
            .AddJsonFile("appsettings.json", optional: true)
            .AddEnvironmentVariables()
            .Build();
        return configuration.GetSection("Oidc").Get<OidcConfig>() ?? new OidcConfig();
    }
}
