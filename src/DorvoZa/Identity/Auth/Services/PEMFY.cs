namespace DorvoZa.Identity.Auth.Services;

/// <summary>PEM armour for DER key bytes.</summary>
public static class PEMFY
{
    public static string PemEncode(string label, byte[] der) =>
        new string(System.Security.Cryptography.PemEncoding.Write(label, der)) + "\n";
}
