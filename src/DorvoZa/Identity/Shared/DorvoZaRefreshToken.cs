namespace DorvoZa.Identity.Shared;

/// <summary>
/// A refresh token value; the default value holds no token.
/// </summary>
public readonly struct DorvoZaRefreshToken
{
    public DorvoZaRefreshToken(string value) => Value = value;

    public string? Value { get; }

    public bool IsDefault => Value is null;
}
