/*
 * Keeps two process-wide instances, one for each keyring flag, and the static constructor
 * publishes the admin one as LicenseGates.AdminUnlockEngine. Static field initializers run before
 * the static constructor, so AdminGates already exists when it is assigned. ActivateFromCode
 * builds a new SignedLicenseManager around the static instance whose flag matches this object and
 * returns its answer.
 */
using System.Security.Cryptography;
using System.Text.Json;

namespace DorvoZa.Gates;

public partial class LicenseGates
{
    private static readonly LicenseGates PublicGates = new(useAdminKeyring: false);
    private static readonly LicenseGates AdminGates = new(useAdminKeyring: true);

    static LicenseGates()
    {
        LicenseGates.AdminUnlockEngine = AdminGates;
    }

    private readonly bool _useAdminKeyring;

    private LicenseGates(bool useAdminKeyring)
    {
        _useAdminKeyring = useAdminKeyring;
    }

    /// <summary>
    /// Returns the signed-license manager over the static instance that matches this object's
    /// keyring flag.
    /// </summary>
    private SignedLicenseManager PickManager()
    {
        return new SignedLicenseManager(_useAdminKeyring ? AdminGates : PublicGates);
    }

    public void Load(Action<string> log)
    {
    }

    public void Reset(Action<string> log)
    {
    }

    public bool ActivateFromCode(string licenseCode, Action<string> log)
    {
        return PickManager().ActivateFromCode(licenseCode, log);
    }
}
