namespace Gardedor.CS.Machine.Integrations.Configuration.Identity.Model;

/// <summary>The machine's sign-in settings.</summary>
public class IdentitySettings
{
    /// <summary>The identity server that answers /connect/userinfo and /connect/validate-extend.</summary>
    public static string Server { get; set; } = "http://203.0.113.10";

    public OidcSettings OIDC { get; set; } = new();
}

public class OidcSettings
{
    public string Authority { get; set; } = "";
    public string ClientId { get; set; } = "";
    public string[] Scopes { get; set; } = [];
    public string Redirect { get; set; } = "";
    public string RedirectLogout { get; set; } = "";
}
