/*
 * Supplies identity-provider values for SAML from tenant settings: the issuer, a metadata URL
 * under it, and the IdP certificate file as base64. The certificate is read from disk on the first
 * call and cached in the instance. A missing path, a missing file or a read error is logged and
 * thrown, and the cache stays empty, so the next call tries again.
 */
using System.IO;
using Microsoft.IdentityModel.Tokens;
using Microsoft.Extensions.Options;
using DorvoZa.Identity.Configuration;
using Microsoft.Extensions.Logging;

namespace DorvoZa.Identity.Services;

public class SamlCertificateProvider
{
    private readonly IOptions<TenantSettings> _settings;
    private readonly ILogger<SamlCertificateProvider> _logger;
    private string? _idpX509Certificate;

    public SamlCertificateProvider(IOptions<TenantSettings> settings, ILogger<SamlCertificateProvider> logger)
    {
        _settings = settings;
        _logger = logger;
    }

    public string GetIdpMetadataRedirect()
    {
        // The metadata path is appended to the issuer as it is.
        return $"{_settings.Value.Issuer}/saml/metadata";
    }

    /// <summary>The IdP's entity ID (Tenant:Issuer), the Issuer of its SAML responses and assertions.</summary>
    public string? GetIssuer()
    {
        return _settings.Value.Issuer;
    }
    
    public string GetX509CertificateBase64()
    {
        if (_idpX509Certificate == null)
        {
            var certPath = _settings.Value.Saml.SamlX509CertificatePath;
            if (string.IsNullOrWhiteSpace(certPath))
            {
                _logger.LogError("SAML X509 Certificate path is missing.");
                throw new InvalidOperationException("SAML X509 Certificate path is missing.");
            }

            if (!System.IO.File.Exists(certPath))
            {
                _logger.LogError("SAML Certificate file not found at {Path}", certPath);
                throw new FileNotFoundException($"SAML Certificate file not found: {certPath}");
            }

            try
            {
                var certBytes = System.IO.File.ReadAllBytes(certPath);
                // The whole file is encoded as it is, with no parsing; for example, a 3-byte file
                // gives 4 base64 characters.
                _idpX509Certificate = Convert.ToBase64String(certBytes);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to read SAML certificate at {Path}", certPath);
                throw;
            }
        }
        return _idpX509Certificate;
    }
}
