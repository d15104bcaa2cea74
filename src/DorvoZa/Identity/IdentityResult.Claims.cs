using System.Security.Claims;

namespace DorvoZa.Identity;

/// <summary>
/// One claim as a Type/Value pair. Either may be null.
/// </summary>
public class IdentityClaim
{
    public string? Type  { get; set; }
    public string? Value { get; set; }
}
/// <summary>
/// Result of an authentication login attempt via the Duende.IdentityModel.OidcClient
/// </summary>
/// <remarks>
/// This is a single class to represent a login because it consolidates the outcome and the user's claims into one object.
/// </remarks>
public class IdentityResult
{
    /// <summary>
    /// Callers should check Message, Error and Claims for null because Success does not set them.
    /// </summary>
    public bool            Success { get; set; }
    public string?         Message { get; set; }
    public string?         Error   { get; set; }
    public List<IdentityClaim>?   Claims  { get; set; }
}
