namespace DorvoZa.Identity.Configuration;

/// <summary>
/// The tenant's SAML identity provider: its issuer (base URL), the IdP certificate file and the registered service providers.
/// </summary>
public partial class TenantSettings
{
    public string? Issuer { get; set; }
    public TenantSamlSettings Saml { get; set; } = new();
}

public class TenantSamlSettings
{
    public string? SamlX509CertificatePath { get; set; }
    public List<SamlServiceProviderSettings> ServiceProviders { get; set; } = new();
}

public class SamlServiceProviderSettings
{
    public string EntityId { get; set; } = "";
    public string? AssertionConsumerServiceUrl { get; set; }
}
