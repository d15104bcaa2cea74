using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Microsoft.AspNetCore.Server.Kestrel.Https;
using Microsoft.Extensions.Logging.Abstractions;
using DorvoZa.Identity.Os;

namespace DorvoZa.Identity.Tls;

public sealed class DevCertLoader
{
    public async Task<HttpsConnectionAdapterOptions> LoadOrCreateAsync()
    {
        string baseDir = OperatingSystem.IsWindows()
            ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "DorvoZa", "Identity")
            : "/etc/dorvoza/identity";

        Directory.CreateDirectory(baseDir);

        var certPath = Path.Combine(baseDir, "dev-https.pfx");
        // The same password encrypts a new PFX and opens it later, so changing the variable after
        // the file exists makes the load below throw.
        var pass = Environment.GetEnvironmentVariable("DORVOZA_IDENTITY_PFX_PASS") ?? "localdev-only";

        if (!File.Exists(certPath))
        {
            using var rsa = RSA.Create(3072);
            var req = new CertificateRequest("CN=localhost", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var san = new SubjectAlternativeNameBuilder();
            san.AddDnsName("localhost");
            san.AddIpAddress(System.Net.IPAddress.Loopback);
            req.CertificateExtensions.Add(san.Build());
            // The enhanced key usage is the standard server-authentication purpose, marking the
            // certificate for TLS servers.
            req.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new("1.3.6.1.5.5.7.3.1") }, false));
            // Valid from one day before creation, so it is usable at once, until 397 days after.
            using var cert = req.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(397));
            var pfx = cert.Export(X509ContentType.Pfx, pass);
            await File.WriteAllBytesAsync(certPath, pfx);

            try { CertTrust.EnsureTrustedForLocalhost(certPath, pass, NullLogger.Instance); } catch { }
        }

        var loaded = new X509Certificate2(certPath, pass);
        await CertTrust.EnsureTrustedForLocalhost(certPath, pass);
        return new HttpsConnectionAdapterOptions { ServerCertificate = loaded };
    }
}
