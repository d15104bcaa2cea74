/*
 * Data holders for device authorization: each item carries one device code with its user code,
 * timestamps, status and verification links, and a versioned wrapper holds an array of items.
 */
namespace DorvoZa.Identity;

public sealed class DeviceAuthorizationItem
{
    public string DeviceCode { get; set; } = "";
    public string UserCode { get; set; } = "";
    public DateTimeOffset CreatedUtc { get; set; }
    public DateTimeOffset ExpiresUtc { get; set; }
    public DateTimeOffset? LastPolledUtc { get; set; }
    public string Status { get; set; } = "pending"; // pending, approved, denied, consumed
    public string VerificationUri { get; set; } = "";
    public string VerificationUriComplete { get; set; } = "";
    /// <summary>
    /// Expiry is inclusive, so an item counts as expired at the very moment ExpiresUtc is reached.
    /// </summary>
    public bool IsExpired(DateTimeOffset nowUtc) => nowUtc >= ExpiresUtc;
}

public sealed class DeviceCodeFile
{
    public int Version { get; set; } = 1;
    public DeviceAuthorizationItem[] Items { get; set; } = [];
}
