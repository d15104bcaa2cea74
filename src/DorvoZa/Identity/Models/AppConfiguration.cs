namespace DorvoZa.Identity.Models;

/// <summary>
/// Contents of config.json (see ConfigurationService): the provider, the client and the saved tokens.
/// </summary>
public class AppConfiguration
{
    public string? AuthorityUrl { get; set; }
    public string? ClientId { get; set; }
    public string? AccessToken { get; set; }
    public string? RefreshToken { get; set; }

    /// <summary>Passed to the sign-in page as login_hint when set.</summary>
    public string? AdminEmail { get; set; }
}
