/*
 * Describes the running process with a fixed software tag plus machine name, OS description,
 * process architecture and process id. The pid makes the map differ between runs on the same
 * machine.
 */
using System.Runtime.InteropServices;

namespace DorvoZa.Services;

public static class DeviceIdentityProvider
{
    public static Dictionary<string, object?> BuildDeviceIdentity()
    {
        var os = RuntimeInformation.OSDescription;
        var arch = RuntimeInformation.ProcessArchitecture.ToString();
        var machine = Environment.MachineName;

        return new Dictionary<string, object?>
        {
            ["software"] = "DorvoZa.4.0.0",
            ["machine"] = machine,
            ["os"] = os,
            ["arch"] = arch,
            ["pid"] = Environment.ProcessId
        };
    }

    /// <summary>
    /// Each value becomes text and null becomes an empty string, with keys matched
    /// case-insensitively; for example pid 4120 becomes "4120".
    /// </summary>
    public static Dictionary<string, string> BuildDeviceIdentityStringMap()
    {
        var identity = BuildDeviceIdentity();
        return identity.ToDictionary(kvp => kvp.Key, kvp => kvp.Value?.ToString() ?? string.Empty, StringComparer.OrdinalIgnoreCase);
    }
}
