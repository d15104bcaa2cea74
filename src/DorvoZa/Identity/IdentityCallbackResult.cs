namespace DorvoZa.Identity;

/// <summary>
/// What the loopback <see cref="IdentityServer"/> got back from the IdP: the authorization code, or an error.
/// </summary>
public sealed class IdentityCallbackResult
{
    public string? Code         { get; init; }
    public string? Error        { get; init; }
    public string? ErrorMessage { get; init; }
}

public enum IdentityError
{
    Cancelled,
    ServerRefused,
}
