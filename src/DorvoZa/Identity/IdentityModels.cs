using System;
using System.Collections.Generic;

namespace DorvoZa.Identity;

/// <summary>
/// Settings used to configure identity authentication.
/// </summary>
public sealed class IdentitySignInOptions
{
    /// <summary>
    /// Gets or sets the authority (issuer base URL).
    /// </summary>
    public string Authority { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the client id used for the OIDC client.
    /// </summary>
    public string ClientId { get; set; } = "YOUR_CLIENT_ID";

    /// <summary>
    /// Gets or sets the client secret.
    /// </summary>
    public string ClientSecret { get; set; } = "YOUR_CLIENT_SECRET";

    /// <summary>
    /// Gets or sets the scopes requested during authentication.
    /// </summary>
    public string Scopes { get; set; } = "openid profile email offline_access";

    /// <summary>
    /// Gets or sets optional provider-specific authorize request query parameters.
    /// </summary>
    public IReadOnlyDictionary<string, string>? AuthorizationQueryParameters { get; set; }

    /// <summary>
    /// Gets or sets how long to wait for the browser to call the local callback.
    /// </summary>
    public TimeSpan BrowserTimeout { get; set; } = TimeSpan.FromSeconds(30);
}

/// <summary>
/// Represents a successfully authenticated user result.
/// </summary>
public sealed class AuthenticatedUser
{
    /// <summary>
    /// Gets or sets a value indicating whether authentication succeeded.
    /// </summary>
    public bool IsSuccess { get; set; }

    /// <summary>
    /// Gets or sets the web application identity id from the JWT id_token.
    /// </summary>
    public string IdentityId { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the user's display name.
    /// </summary>
    public string DisplayName { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the user's email.
    /// </summary>
    public string? Email { get; set; }

    /// <summary>
    /// Gets or sets the access token issued by the identity provider.
    /// </summary>
    public string AccessToken { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the refresh token issued by the identity provider.
    /// </summary>
    public string? RefreshToken { get; set; }

    /// <summary>
    /// Gets or sets the ID token issued by the identity provider.
    /// </summary>
    public string? IdToken { get; set; }

    /// <summary>
    /// Gets or sets the UTC timestamp when the access token expires.
    /// </summary>
    public DateTimeOffset AccessTokenExpiresUtc { get; set; } = DateTimeOffset.MinValue;

    /// <summary>
    /// Gets or sets the optional authentication failure message.
    /// </summary>
    public string? ErrorMessage { get; set; }
}

/// <summary>
/// Represents identity access token information for a signed-in user.
/// </summary>
public sealed class AccessTokenInfo
{
    /// <summary>
    /// Gets or sets a value indicating whether this represents a valid signed-in session.
    /// </summary>
    public bool IsAuthenticated { get; set; }

    /// <summary>
    /// Gets or sets the displayed customer name or display name.
    /// </summary>
    public string DisplayName { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the web application identity id.
    /// </summary>
    public string IdentityId { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the customer email if available.
    /// </summary>
    public string? Email { get; set; }

    /// <summary>
    /// Gets or sets the access token.
    /// </summary>
    public string AccessToken { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the ID token if available.
    /// </summary>
    public string? IdToken { get; set; }

    /// <summary>
    /// Gets or sets the UTC token expiry.
    /// </summary>
    public DateTimeOffset AccessTokenExpiresUtc { get; set; }
}
