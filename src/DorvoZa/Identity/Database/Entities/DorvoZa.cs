namespace DorvoZa.Identity.Database.Entities;

/// <summary>
/// A tuner's envelope: its schema versions, the user-configurable <c>user</c> block and the counters the
/// tuner side owns (<c>client</c>, <c>guild</c>, <c>usdTotal</c>).
/// </summary>
public class DorvoZa
{
    public string Id { get; set; } = "";
    public string UserId { get; set; } = "";
    public int SchemaVersion { get; set; }
    public int EnvelopeSchemaVersion { get; set; }
    public int ExpectedTunersPCCount { get; set; }
    public int ExpectedTunersMaxKeypressThrottleActive { get; set; }
    public int ExpectedTunersUI { get; set; }
    public int ClientCount { get; set; }
    public int Client { get; set; }
    public int Guild { get; set; }
    public decimal UsdTotal { get; set; }
    public string? State { get; set; }
    public DateTimeOffset? LastCheckIn { get; set; }
}
