using DorvoZa.Identity.Helpers;

namespace DorvoZa.Identity.Security;

public static class SecurityUtils
{
    /// <summary>The same device fingerprint the licence files are bound to.</summary>
    public static string GetStableMachineId() => DeviceHash.Generate();
}
