namespace DorvoZa.Identity;

/// <summary>
/// The hardware certificate sent in a <see cref="SoftwareDescriptor"/>; no caller reads members of it yet.
/// </summary>
public class X509CertificateBundle
{
}
