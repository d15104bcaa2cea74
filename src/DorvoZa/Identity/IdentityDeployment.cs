namespace DorvoZa.Identity;

/// <summary>
/// One provider deployment the identity session signs in against: issuer and clients, the CNG key
/// that signs DPoP proofs, and the origin of the signed authority. Validate is called before any
/// value is used.
/// </summary>
internal sealed class IdentityDeployment
{
    public required string Issuer { get; init; }
    public required string Client { get; init; }
    /// <summary>Audience of identity tokens.</summary>
    public required string IdentityClient { get; init; }
    /// <summary>Audience of access tokens.</summary>
    public required string DeviceClient { get; init; }
    public required string KeyName { get; init; }
    public required string KeyThumbprint { get; init; }
    public required string Origin { get; init; }
    public required string OrdinarySubject { get; init; }
    public bool Remembered { get; init; }
    /// <summary>Loopback port of the one-use browser return listener.</summary>
    public required int RedirectPort { get; init; }
    public required string LoginScopes { get; init; }
    public required string RememberedLoginScopes { get; init; }
    public required string RefreshScopes { get; init; }
    public required string RememberedRefreshScopes { get; init; }
    public int MaximumCanonicalBytes { get; init; } = OrdinaryAuthorityMessage.MaximumBytes;

    public string LoginScope(bool remembered) => remembered ? RememberedLoginScopes : LoginScopes;

    public string RefreshScope(bool remembered) => remembered ? RememberedRefreshScopes : RefreshScopes;

    /// <summary>
    /// The access token must name the device client among its audiences, be authorized for this
    /// client, and carry a positive numeric auth_time.
    /// </summary>
    public bool Matches(IEnumerable<string> audiences, string? authorizedParty, string? authTime) =>
        audiences.Contains(DeviceClient, StringComparer.Ordinal)
        && string.Equals(authorizedParty, Client, StringComparison.Ordinal)
        && long.TryParse(authTime, System.Globalization.NumberStyles.None,
            System.Globalization.CultureInfo.InvariantCulture, out var seconds) && seconds > 0;

    /// <summary>
    /// Issuer and origin are absolute https addresses without user info, query or fragment; every
    /// name is set; the port and the canonical size are in range.
    /// </summary>
    public void Validate()
    {
        static bool Https(string value) =>
            Uri.TryCreate(value, UriKind.Absolute, out var uri) && uri.Scheme == Uri.UriSchemeHttps
            && uri.UserInfo.Length == 0 && uri.Query.Length == 0 && uri.Fragment.Length == 0
            && !value.EndsWith('/');
        if (!Https(Issuer) || !Https(Origin)
            || new[] { Client, IdentityClient, DeviceClient, KeyName, KeyThumbprint, OrdinarySubject,
                LoginScopes, RememberedLoginScopes, RefreshScopes, RememberedRefreshScopes }.Any(string.IsNullOrWhiteSpace)
            || RedirectPort is <= 0 or > 65535
            || MaximumCanonicalBytes is <= 0 or > OrdinaryAuthorityMessage.MaximumBytes)
            throw new InvalidDataException("identity deployment is incomplete");
    }
}
