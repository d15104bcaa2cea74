namespace DorvoZa.Identity;

/// <summary>
///  Only Duende and OAuthClientService are meant to use it. Everyone else is expected to use OAuthClientService *only*.
/// </summary>
public class OidcMessageBoard
{
    /// <summary>
    /// Expected to hold a Guid as text.
    /// </summary>
    public string SoftwareSub { get; set; } = null!; // Guid

    /// <summary>
    /// The fields are joined with '|', so no field value may itself contain that character.
    /// </summary>
    public string Item { get; set; } = null!; // $"{(isManual ? "MANUAL" : "AUTOMATED")}|{hwid}|{enabledDevicesCount}|{AppSystemUniqueKey}"
}
