using DorvoZa.Identity.Config;
using DorvoZa.Identity.Helpers;
using DorvoZa.Identity.Http;
using DorvoZa.Identity.Models;
using System.Text.Json;

namespace DorvoZa.Identity.Services;

/// <summary>
/// Service for managing user licenses.
/// </summary>
public sealed class LicenseService
{

    /// <summary>
    /// Loads and verifies license from file with device binding check.
    /// </summary>
    public async Task<LicenseFileContent?> LoadLicenseAsync()
    {
        try
        {
            var licensePath = ConfigManager.GetLicenseFilePath();
            if (licensePath == null || !File.Exists(licensePath))
                return null;

            var json = await File.ReadAllTextAsync(licensePath);
            var license = JsonSerializer.Deserialize<LicenseFileContent>(
                json, AuthHttpClient.JsonOptions);

            // A file whose JSON is the literal null deserializes to null.
            if (license is null)
                return null;

            // Verify signature
            if (!VerifyLicenseSignature(license))
            {
                Console.WriteLine("❌ License signature invalid");
                return null;
            }

            // Verify device binding
            if (!string.IsNullOrEmpty(license.DeviceHash))
            {
                // Runs after signature verification, so the DeviceHash compared here is one
                // covered by the signature. A license with no DeviceHash skips this check.
                var currentDeviceHash = DeviceHash.Generate();
                if (license.DeviceHash != currentDeviceHash)
                {
                    Console.WriteLine($"❌ License is bound to a different device. This file cannot be used on this machine.");
                    return null;
                }
            }

            // Check if license has expired
            if (license.DaysRemaining <= 0 && license.Status != LicenseStatus.Active)
            {
                // Only non-Active licenses can expire here. An Active license passes whatever
                // DaysRemaining holds.
                Console.WriteLine("❌ License has expired");
                return null;
            }

            return license;
        }
        catch
        {
            // Any exception, such as unreadable or malformed JSON, returns null, the same as
            // having no license.
            return null;
        }
    }

    /// <summary>
    /// Verifies license file signature using ECDSA P-256.
    /// </summary>
    private bool VerifyLicenseSignature(LicenseFileContent license)
    {
        try
        {
            if (string.IsNullOrEmpty(license.LicenseSignature))
                return false; // Signature is required

            // The signer must build this exact string: the same field order, the pipe separators
            // and ActivatedAt in round-trip "O" format. Any change here makes every existing
            // signature fail.
            var message = CreateLicenseSignatureMessage(license);
            // Verify ECDSA signature with public key
            return EcdsaVerifier.VerifyWithPublicKey(message, license.LicenseSignature);
        }
        catch
        {
            // A verifier exception counts as an invalid signature.
            return false;
        }
    }

    /// <summary>
    /// Creates the message to sign for license verification.
    /// </summary>
    private static string CreateLicenseSignatureMessage(LicenseFileContent license)
    {
        // Message format: email|status|activatedAt|deviceHash
        return $"{license.Email}|{license.Status}|{license.ActivatedAt:O}|{license.DeviceHash}";
    }

    /// <summary>
    /// Gets license info for current user.
    /// </summary>
    public async Task<LicenseInfo?> GetLicenseInfoAsync()
    {
        var license = await LoadLicenseAsync();
        if (license is null)
            return null;

        return new LicenseInfo
        {
            Email = license.Email,
            Name = license.Name,
            Status = license.Status,
            ActivatedAt = license.ActivatedAt,
            TrialExpirationDate = license.TrialExpirationDate,
            SubscriptionEndDate = license.SubscriptionEndDate,
            MaxDevices = license.MaxDevices,
            AllowedTuners = license.AllowedTuners,
            LicenseSignature = license.LicenseSignature
        };
    }
}
