/*
 * Wraps a LicenseGates instance and passes Load, Reset and HadParseError on to it. Activation,
 * though, asks LicenseGates.AdminUnlockEngine directly, whichever instance was wrapped, and
 * succeeds only when that accepts the code.
 */
using System.Security.Cryptography;
using System.Text.Json;

namespace DorvoZa.Gates;

internal sealed class SignedLicenseManager
{
    private readonly LicenseGates _gates;

    public SignedLicenseManager(LicenseGates gates)
    {
        _gates = gates;
    }

    public bool HadParseError => _gates.HadParseError;

    public void Load(Action<string> log)
    {
        _gates.Load(log);
    }

    public void Reset(Action<string> log)
    {
        _gates.Reset(log);
    }

    public bool ActivateFromCode(string licenseCode, Action<string> log)
    {
        if (TryAcceptAdminCandidate(licenseCode))
        {
            // Only the trimmed length is logged, never the code itself, and a null code logs
            // length 0.
            log($"License admin activated from code length={(licenseCode ?? string.Empty).Trim().Length}");
            return true;
        }

        return false;
    }

    private bool TryAcceptAdminCandidate(string licenseCode)
    {
        return LicenseGates.AdminUnlockEngine.TryAcceptAdmin(licenseCode);
    }
}
