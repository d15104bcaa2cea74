/*
 * Groups the OIDC provider and its endpoint addresses as get-only strings; as a readonly struct
 * with only get-only auto-properties, its values can't change once it is created.
 */
namespace DorvoZa.Identity;

public readonly struct OidcEndpoints
{
    #region F E I L D S / P R O P S

    public string AccessToken { get; }

    public string IdToken { get; }

    public string ConnectAuthorize { get; }

    public string ConnectEndSession { get; }

    public string ConnectIntrospect { get; }

    public string ConnectJwks { get; }

    public string ConnectRevocation { get; }

    public string ConnectToken { get; }

    public string ConnectUserInfo { get; }

    public string OidcProvider { get; }

    #endregion // F E I L D S / P R O P S
}
