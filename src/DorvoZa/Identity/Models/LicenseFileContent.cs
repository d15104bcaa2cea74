namespace DorvoZa.Identity.Models;

/// <summary>
/// Content of the signed license file: the fields of LicenseInfo plus the device it is bound to.
/// </summary>
public sealed class LicenseFileContent
{
    public required string Email { get; init; }
    public string? Name { get; init; }
    public LicenseStatus Status { get; init; }
    public DateTime ActivatedAt { get; init; }
    public DateTime? TrialExpirationDate { get; init; }
    public DateTime? SubscriptionEndDate { get; init; }
    public int MaxDevices { get; init; }
    public int[]? AllowedTuners { get; init; }

    /// <summary>
    /// Hash of the device the license is bound to (DeviceHash.Generate); empty means unbound.
    /// </summary>
    public string? DeviceHash { get; init; }

    /// <summary>
    /// ECDSA P-256 signature (base64) over "email|status|activatedAt|deviceHash".
    /// </summary>
    public string? LicenseSignature { get; init; }

    /// <summary>
    /// Days remaining (for trial), as LicenseInfo counts them.
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    public int DaysRemaining =>
        new LicenseInfo { Email = Email, Status = Status, TrialExpirationDate = TrialExpirationDate }.DaysRemaining;
}
