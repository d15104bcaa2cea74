using System.Security.Cryptography;
using System.Text.Json;
using DorvoZa.Identity.Models;

namespace DorvoZa.Gates;

public partial class LicenseGates
{
    /// <summary>
    /// The instance that judges admin unlock codes; the static constructor sets it.
    /// </summary>
    public static LicenseGates AdminUnlockEngine { get; private set; } = null!;

    /// <summary>
    /// ECDSA P-256 public keys (PEM) whose signatures unlock admin mode. The ring is empty, so no code
    /// is accepted.
    /// </summary>
    private static readonly string[] AdminKeyring = [];

    /// <summary>
    /// True when the last code given to TryAcceptAdmin was not a well-formed signed code.
    /// </summary>
    public bool HadParseError { get; private set; }

    /// <summary>
    /// A code is "base64(payload).base64(signature)": the payload is a LicenseModel as JSON, the
    /// signature an ECDSA P-256 / SHA-256 signature over the payload bytes by a key of the admin
    /// keyring.
    /// </summary>
    public bool TryAcceptAdmin(string licenseCode)
    {
        HadParseError = false;
        byte[] payload, signature;
        try
        {
            var parts = (licenseCode ?? string.Empty).Trim().Split('.');
            if (parts.Length != 2)
                throw new FormatException("A license code has two parts.");
            payload = Convert.FromBase64String(parts[0]);
            signature = Convert.FromBase64String(parts[1]);
            _ = JsonSerializer.Deserialize<LicenseModel>(payload) ?? throw new JsonException("Empty license payload.");
        }
        catch (Exception e) when (e is FormatException or JsonException)
        {
            HadParseError = true;
            return false;
        }

        if (!_useAdminKeyring)
            return false;

        foreach (var pem in AdminKeyring)
        {
            using var key = ECDsa.Create();
            key.ImportFromPem(pem);
            if (key.VerifyData(payload, signature, HashAlgorithmName.SHA256))
                return true;
        }

        return false;
    }
}
