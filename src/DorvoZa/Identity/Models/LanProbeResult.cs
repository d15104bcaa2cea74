using System.Text.Json;

namespace DorvoZa.Identity.Models;

/// <summary>What a probed VPN client reports about its LAN (GET /myLanIp).</summary>
public sealed record LanProbeResult(string? LanIp, string? UserAgent)
{
    /// <summary>Reads {"lanIp": "..."}; null when the body is not such a JSON object.</summary>
    public static LanProbeResult? Parse(string json, string? userAgent)
    {
        try
        {
            using var doc = JsonDocument.Parse(json);
            if (doc.RootElement.ValueKind != JsonValueKind.Object) return null;
            var lanIp = doc.RootElement.TryGetProperty("lanIp", out var ip) && ip.ValueKind == JsonValueKind.String ? ip.GetString() : null;
            return new LanProbeResult(lanIp, userAgent);
        }
        catch (JsonException)
        {
            return null;
        }
    }
}
