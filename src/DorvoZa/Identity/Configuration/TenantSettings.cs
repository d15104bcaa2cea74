namespace DorvoZa.Identity.Configuration;

/// <summary>
/// A tenant's settings; Oidc.KeyMaterial.RsaSigningPem is the RSA private key (PEM) its tokens are signed with.
/// </summary>
public partial class TenantSettings
{
    public TenantOidcSettings Oidc { get; set; } = new();
}

public partial class TenantOidcSettings
{
    public TenantKeyMaterial? KeyMaterial { get; set; }
}

public class TenantKeyMaterial
{
    public string? RsaSigningPem { get; set; }
}
