namespace DorvoZa.Identity.Requests;

/// <summary>The user's name and password for the password grant.</summary>
public sealed class AuthorizationIdentity
{
    public string? Username { get; set; }
    public string? Password { get; set; }
}

/// <summary>A password sign-in request for AuthenticationApi.Authorize.</summary>
public sealed class AuthorizationRequest
{
    public AuthorizationIdentity Identity { get; set; } = new();

    /// <summary>Both a user name and a password are needed.</summary>
    public bool IsValid() => !string.IsNullOrWhiteSpace(Identity?.Username) && !string.IsNullOrEmpty(Identity?.Password);
}

/// <summary>A refresh request for AuthenticationApi.AuthorizeRefresh.</summary>
public sealed class AuthorizationRefreshRequest
{
    public string? RefreshToken { get; set; }

    /// <summary>Ask again for the application's scopes.</summary>
    public bool RefreshScope { get; set; }

    public bool IsValid() => !string.IsNullOrWhiteSpace(RefreshToken);
}
