using DorvoZa.Identity.Auth;

namespace DorvoZa.UI;

/// <summary>
/// Values shared by the local web service and its desktop client. The upstream provider is the one
/// the broker is set up for (<see cref="OidcConfig"/>: the "Oidc" section of appsettings.json,
/// overridden by Oidc__* environment variables).
/// </summary>
public static class AppConstants
{
    private static readonly OidcConfig Oidc = OidcConfig.Load();

    public static readonly string Authority = Oidc.Authority.TrimEnd('/');
    public static readonly string Issuer = Authority;
    public static readonly string TokenUrl = $"{Authority}/token";
    public static readonly string JwksUrl = $"{Authority}/jwks";
    public static readonly string OidcClientId = Oidc.ClientId;
    public static readonly string Scopes = Oidc.Scope;

    /// <summary>The desktop client's loopback listener; HttpListener prefixes end with '/'.</summary>
    public const string LoopbackUri = "http://127.0.0.1:8912/";
    public const string RedirectUri = LoopbackUri;

    /// <summary>The session-ticket cookie of the local web service.</summary>
    public const string CookieName = "DorvoZa";

    /// <summary>How claim types and name values are compared.</summary>
    public static readonly StringComparer NameComparison = StringComparer.OrdinalIgnoreCase;
}

/// <summary>A sign-in or sign-out step that did not succeed.</summary>
public sealed class AuthException(string message) : Exception(message);
