using System.Security.Cryptography;
using System.Text;

namespace DorvoZa.Services;

public static class LicenseFingerprint
{
    /// <summary>
    /// Hex SHA-256 of machine name, OS platform and process architecture; null when the machine
    /// name is unknown.
    /// </summary>
    public static string? Get()
    {
        var machine = Environment.MachineName;
        if (string.IsNullOrWhiteSpace(machine))
        {
            return null;
        }

        var platform = OperatingSystem.IsWindows() ? "windows" : OperatingSystem.IsMacOS() ? "macos" : "unix";
        var source = $"{machine}|{platform}|{System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture}";
        return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(source)));
    }
}
