namespace DorvoZa.Identity.Config;

/// <summary>
/// The "Identity" settings section: where the OIDC RSA signing key (PKCS#8 PEM) lies and its key id.
/// </summary>
public sealed class IdentityOptions
{
    public string? SigningKeyPath { get; set; }
    public string? SigningKeyId { get; set; }
}
