using System.Security.Cryptography;
using System.Text;

namespace DorvoZa.Identity.Helpers;

public static class DeviceHash
{
    /// <summary>
    /// SHA-256 (hex) of the machine name and the operating system's machine id, so a license
    /// bound to one machine does not match another.
    /// </summary>
    public static string Generate()
    {
        var bytes = SHA256.HashData(Encoding.UTF8.GetBytes($"{Environment.MachineName}|{ReadMachineId()}"));
        return Convert.ToHexString(bytes);
    }

    private static string ReadMachineId()
    {
        if (OperatingSystem.IsWindows())
            return Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Cryptography", "MachineGuid", null) as string ?? string.Empty;

        foreach (var path in new[] { "/etc/machine-id", "/var/lib/dbus/machine-id" })
        {
            if (File.Exists(path))
                return File.ReadAllText(path).Trim();
        }

        return string.Empty;
    }
}
