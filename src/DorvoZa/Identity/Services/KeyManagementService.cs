/*
 * Loads the tenant's RSA signing key from PEM once, at construction, and derives from it both a
 * public JWKS document and JWT signing credentials. The JWKS JSON is built and kept in the
 * constructor. GetActiveKid works out the key id again as the JWK thumbprint on each call, and
 * CreateSigningCredentials puts that id on a new key wrapper. A missing PEM or a failed import is
 * logged and thrown, so construction only succeeds with a usable key.
 */
using System.IO;
using System.Security.Cryptography;
using Microsoft.IdentityModel.Tokens;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Logging;
using DorvoZa.Identity.Configuration;

namespace DorvoZa.Identity.Services;

public class KeyManagementService
{
    private readonly IOptions<TenantSettings> _settings;
    private readonly RSA _signingKey;
    private readonly string _jwkString;
    private readonly ILogger<KeyManagementService> _logger;

    public KeyManagementService(IOptions<TenantSettings> settings, ILogger<KeyManagementService> logger)
    {
        _settings = settings;
        _logger = logger;

        // A null KeyMaterial section and a blank PEM both count as missing.
        if (settings.Value.Oidc.KeyMaterial == null || string.IsNullOrWhiteSpace(settings.Value.Oidc.KeyMaterial.RsaSigningPem))
        {
             _logger.LogError("RSA Signing Key is missing.");
             throw new InvalidOperationException("RSA Signing Key is missing.");
        }

        try 
        {
            _signingKey = RSA.Create();
            _signingKey.ImportFromPem(settings.Value.Oidc.KeyMaterial.RsaSigningPem);
            
            var key = new RsaSecurityKey(_signingKey);
            var jwk = JsonWebKeyConverter.ConvertFromRSASecurityKey(key);
            
            // Export minimal public params
            var publicJwk = new
            {
                kty = jwk.Kty,
                use = "sig",
                n = jwk.N,
                e = jwk.E,
                kid = jwk.Kid ?? Base64UrlEncoder.Encode(jwk.ComputeJwkThumbprint()), // Fallback
                alg = "RS256",
                x5t = jwk.X5t,
                x5c = jwk.X5c
            };
            
            // The document has exactly one entry under keys; only the public parameters n and e
            // are copied, never the private exponent.
            _jwkString = System.Text.Json.JsonSerializer.Serialize(new { keys = new[] { publicJwk } });
            _logger.LogInformation("KeyManagementService initialized.");
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Failed to initialize KeyManagementService");
            // Rethrowing keeps the original stack trace and makes construction fail.
            throw;
        }
    }
    
    public string GetJwks() => _jwkString;
    
    public string GetActiveKid()
    {
         // The key id is the JWK thumbprint of the signing key.
         var key = new RsaSecurityKey(_signingKey);
         var jwk = JsonWebKeyConverter.ConvertFromRSASecurityKey(key);
         return Base64UrlEncoder.Encode(jwk.ComputeJwkThumbprint());
    }

    public SigningCredentials CreateSigningCredentials()
    {
        var key = new RsaSecurityKey(_signingKey);
        // Ensure the key id is set
        key.KeyId = GetActiveKid(); 

        // Signature-provider caching is turned off for this factory, so providers for the shared
        // RSA instance are not kept between signings.
        return new SigningCredentials(key, SecurityAlgorithms.RsaSha256)
        {
            CryptoProviderFactory = new CryptoProviderFactory { CacheSignatureProviders = false },
        };
    }
}
