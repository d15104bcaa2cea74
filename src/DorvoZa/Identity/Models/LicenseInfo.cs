using System.Security.Claims;
using System.Text.Json.Serialization;

namespace DorvoZa.Identity.Models;

/// <summary>
/// License information extracted from license file.
/// </summary>
public sealed class LicenseInfo
{
    /// <summary>
    /// Customer email (user identifier).
    /// </summary>
    public required string Email { get; init; }

    /// <summary>
    /// Customer name.
    /// </summary>
    public string? Name { get; init; }

    /// <summary>
    /// License status (Trial or Active).
    /// </summary>
    public LicenseStatus Status { get; init; }

    /// <summary>
    /// When the license was activated.
    /// </summary>
    public DateTime ActivatedAt { get; init; }

    /// <summary>
    /// Trial expiration date.
    /// </summary>
    public DateTime? TrialExpirationDate { get; init; }

    /// <summary>
    /// Subscription expiration date.
    /// </summary>
    public DateTime? SubscriptionEndDate { get; init; }

    /// <summary>
    /// Maximum number of activated devices.
    /// </summary>
    public int MaxDevices { get; init; }

    /// <summary>
    /// Tuners allowed.
    /// </summary>
    public int[]? AllowedTuners { get; init; }

    /// <summary>
    /// License signature (for verification).
    /// </summary>
    public string? LicenseSignature { get; init; }

    /// <summary>
    /// Days remaining (for trial).
    /// </summary>
    [JsonIgnore]
    public int DaysRemaining => Status == LicenseStatus.Trial && TrialExpirationDate.HasValue
        ? (int)(TrialExpirationDate.Value - DateTime.UtcNow).TotalDays
        : 0;

    /// <summary>
    /// Whether license is in trial period.
    /// </summary>
    [JsonIgnore]
    public bool IsTrial => Status == LicenseStatus.Trial;

    /// <summary>
    /// Whether license is active with subscription.
    /// </summary>
    [JsonIgnore]
    public bool IsActive => Status == LicenseStatus.Active;
}
