using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using DorvoZa.Identity.Ui;

namespace DorvoZa.Identity.Saml;

/// <summary>
/// The IdP's certificates by use name, kept in the identity output folder (DORVOZA_IDENTITY_OUT_DIR) as
/// saml-{name}.pfx (with its key) and saml-{name}.cer (public part, for the service providers). A missing one is
/// made (self-signed RSA) on first use.
/// </summary>
public static class Certificates
{
    private static readonly object Gate = new();

    public static byte[] Get(string name)
    {
        var dir = UiSettings.GetOutDir();
        var pfx = Path.Combine(dir, $"saml-{name}.pfx");
        lock (Gate)
        {
            if (!File.Exists(pfx))
            {
                Directory.CreateDirectory(dir);
                using var rsa = RSA.Create(2048);
                var request = new CertificateRequest($"CN=DorvoZa Identity SAML ({name})", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                using var cert = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(2));
                File.WriteAllBytes(Path.ChangeExtension(pfx, ".cer"), cert.Export(X509ContentType.Cert));
                File.WriteAllBytes(pfx, cert.Export(X509ContentType.Pfx));
            }
            return File.ReadAllBytes(pfx);
        }
    }
}
