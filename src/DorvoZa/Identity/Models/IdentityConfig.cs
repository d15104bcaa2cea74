namespace DorvoZa.Identity.Models;

/// <summary>
/// Where the report version and report file names are asked for.
/// </summary>
public static class IdentityConfig
{
    public static string DeviceVersionEndpoint { get; set; } = $"{DorvoZa.Identity.IdentityConfig.Authority}/api/device/version";

    public static string DeviceName => DorvoZa.Identity.IdentityConfig.DeviceName;
}
