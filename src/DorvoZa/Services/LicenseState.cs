namespace DorvoZa.Services;

/// <summary>
/// The current license state as the obras storage reads it before each edge call.
/// </summary>
public sealed record LicenseState(bool SupabaseConfigured, string? LicenseCode, string? Fingerprint);

/// <summary>
/// Gives the license state at the moment of the call; the licensing part of the viewer supplies it.
/// </summary>
public interface ILicenseStateAccessor
{
    LicenseState GetState();
}
