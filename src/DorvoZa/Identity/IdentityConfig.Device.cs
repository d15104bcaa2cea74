using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace DorvoZa.Identity;

/// <summary>
/// Device settings of the compliance report client (device refresh-token grant and deactivation).
/// </summary>
public static partial class IdentityConfig
{
    public const string Scopes = "openid profile offline_access";

    public static string AppVersion { get; } =
        Assembly.GetExecutingAssembly().GetName().Version?.ToString() ?? "0.0.0.0";

    /// <summary>
    /// Stable per machine and user: a hash of both, so the server sees one device across launches.
    /// </summary>
    public static string DeviceId { get; } = Convert.ToHexString(
        SHA256.HashData(Encoding.UTF8.GetBytes($"{Environment.MachineName}:{Environment.UserName}")))[..32].ToLowerInvariant();

    public static string DeviceName { get; } = Environment.MachineName;

    public static string DeviceTokenGrantEndpoint { get; set; } = $"{Authority}/connect/token";
    public static string DeviceDeactivateEndpoint { get; set; } = $"{Authority}/connect/device/deactivate";
}
