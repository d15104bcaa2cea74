using System.Security.Cryptography.X509Certificates;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace DorvoZa.Identity.Os;

/// <summary>
/// Puts the broker's self-signed localhost certificate into the current user's trusted roots on
/// Windows. Elsewhere it does nothing: browsers there keep their own trust stores.
/// </summary>
public static class CertTrust
{
    public static void EnsureTrustedForLocalhost(string pfxPath, string password, ILogger logger)
    {
        if (!OperatingSystem.IsWindows()) return;

        using var cert = X509CertificateLoader.LoadPkcs12FromFile(pfxPath, password);
        using var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
        store.Open(OpenFlags.ReadWrite);
        if (store.Certificates.Find(X509FindType.FindByThumbprint, cert.Thumbprint, false).Count > 0) return;

        using var publicOnly = X509CertificateLoader.LoadCertificate(cert.Export(X509ContentType.Cert));
        store.Add(publicOnly);
        logger.LogInformation("Trusted localhost certificate {Thumbprint}", cert.Thumbprint);
    }

    public static Task EnsureTrustedForLocalhost(string pfxPath, string password)
    {
        try { EnsureTrustedForLocalhost(pfxPath, password, NullLogger.Instance); }
        catch (System.Security.Cryptography.CryptographicException) { }
        return Task.CompletedTask;
    }
}
