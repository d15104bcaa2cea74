namespace DorvoZa.Contracts.Tuner;

/// <summary>A partial update of a tuner's envelope (PATCH Tuner).</summary>
public class TunerModel
{
    public string TunerId { get; set; } = "";
    public int? SchemaVersion { get; set; }
    public int? EnvelopeSchemaVersion { get; set; }
    public TunerUserModel? User { get; set; }
    // Owned by the tuner side: accepted in the envelope and ignored.
    public int? Client { get; set; }
    public int? Guild { get; set; }
    public decimal? UsdTotal { get; set; }
}

/// <summary>The envelope's user-configurable <c>user</c> block.</summary>
public class TunerUserModel
{
    public int? ExpectedTunersPCCount { get; set; }
    public int? ExpectedTunersMaxKeypressThrottleActive { get; set; }
    public int? ExpectedTunersUI { get; set; }
}
