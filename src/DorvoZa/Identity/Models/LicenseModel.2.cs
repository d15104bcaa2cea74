using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace DorvoZa.Identity.Models;

/// <summary>
/// Payload embedded in a DorvoZa license key.
/// 
/// v2 additions — all new fields are optional and have defaults so that
/// license.bbtlicense2 files written by the new key-builder are
/// automatically compatible with the shipping DorvoZa.exe v2.0.0+.
/// 
/// v3 additions:
///   SetupId — binds key to a specific tuner/USB setup instance.
///             Set at build time from the "Program ID" field in the key builder.
///             DorvoZa injects it as HQ_LIC_SETUP_ID or HQ_LIC_USB_SERIAL at runtime.
///             Empty string = faculty/legacy key, not bound to any specific unit.
/// </summary>
public class LicenseModel
{
    /// <summary>
    /// QA installs that challenge laptops or Device Health cannot determine a trusted SSD serial may operate
    /// without binding for a bounded period. After the expiry date the normal device lock is required again.
    /// </summary>
    [JsonPropertyName("qaAllowDeviceMismatchUntil")]
    public DateTime? QaAllowDeviceMismatchUntil { get; set; }

    /// <summary>
    /// Optional explanation paired with QaAllowDeviceMismatchUntil. It is declared nullable with no
    /// initializer, unlike Username, LaptopHash and SetupId, which default to empty strings. A
    /// payload without "qaDeviceMismatchReason" therefore deserializes to null rather than empty,
    /// and code reading it must accept both. The model does not enforce that it appears together
    /// with the exemption date; either may be set alone. Its JSON name has to match the one on
    /// LicenseModel in DorvoZa.Identity.Models, since both types describe the same key contents.
    /// System.Text.Json ignores unmatched names and leaves the property at its default, so any
    /// mismatch loses the text without an error. With default serializer options an unset value is
    /// emitted as null.
    /// </summary>
    [JsonPropertyName("qaDeviceMismatchReason")]
    public string? QaDeviceMismatchReason { get; set; }

    // ── v1 fields ─────────────────────────────────────────────────────────────

    /// <summary>Username / device label assigned to this license.</summary>
    [JsonPropertyName("username")]
    public string Username { get; set; } = string.Empty;

    /// <summary>SHA256 hash of the device SSD serial number — empty string means unbound (portable faculty key).</summary>
    [JsonPropertyName("laptopHash")]
    public string LaptopHash { get; set; } = string.Empty;

    /// <summary>UTC expiry date — null means lifetime (never expires).</summary>
    [JsonPropertyName("expirationDate")]
    public DateTime? ExpirationDate { get; set; }

    /// <summary>true = 7-day trial key.</summary>
    [JsonPropertyName("isTrial")]
    public bool IsTrial { get; set; }

    // ── v2 additions ──────────────────────────────────────────────────────────

    /// <summary>
    /// Monotonic version counter — starts at 1.
    /// Used for audit logging and future revocation to detect replayed old keys.
    /// Old v1 keys written before this field existed will default to 1.
    /// </summary>
    [JsonPropertyName("keyVersion")]
    public int KeyVersion { get; set; } = 1;

    /// <summary>
    /// v2 app versions this key allows. Empty list means all v2.x builds
    /// are allowed — consistent with v1 behaviour (trust the build).
    /// Populated when the key is built with a version restriction.
    /// </summary>
    [JsonPropertyName("allowedVersions")]
    public List<string> AllowedVersions { get; set; } = new();

    // ── v3 additions ──────────────────────────────────────────────────────────

    /// <summary>
    /// Setup ID this key is bound to — empty string means unbound (faculty device key).
    /// Injected into HQ_LIC_SETUP_ID or HQ_LIC_USB_SERIAL by LicenseStartupHelper at runtime.
    /// Written by the key builder's "Program ID" field. Format: SET-XXX-YYYY-NNNNN.
    /// </summary>
    [JsonPropertyName("setupId")]
    public string SetupId { get; set; } = string.Empty;
}
