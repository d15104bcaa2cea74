// Stands in for Duende.IdentityServer (paid licence, not used): the configuration and grant models, hashing
// extension and request contexts that the OAuth server pieces call. Plain data, no server behind it.
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;

namespace Duende.IdentityServer.Models;

public class IdentityResource
{
    public IdentityResource(string name) => Name = name;
    public string Name { get; }
}

public static class IdentityResources
{
    public class OpenId() : IdentityResource("openid");
    public class Email() : IdentityResource("email");
    public class Profile() : IdentityResource("profile");
}

public class ApiScope
{
    public ApiScope(string name, string displayName) => (Name, DisplayName) = (name, displayName);
    public string Name { get; }
    public string DisplayName { get; }
}

public class Secret
{
    public Secret(string value) => Value = value;
    public string Value { get; }
}

public static class GrantTypes
{
    public static ICollection<string> Code => ["authorization_code"];
}

public enum TokenUsage { ReUse, OneTimeOnly }

public enum TokenExpiration { Sliding, Absolute }

public class Client
{
    public string ClientId { get; set; } = "";
    public ICollection<Secret> ClientSecrets { get; set; } = new List<Secret>();
    public ICollection<string> AllowedGrantTypes { get; set; } = new List<string>();
    public bool RequireClientSecret { get; set; }
    public bool RequireRequestObject { get; set; }
    public bool RequirePkce { get; set; }
    public ICollection<string> RedirectUris { get; set; } = new List<string>();
    public ICollection<string> PostLogoutRedirectUris { get; set; } = new List<string>();
    public bool RequireConsent { get; set; }
    public ICollection<string> AllowedCorsOrigins { get; set; } = new List<string>();
    public bool AllowRememberConsent { get; set; }
    public bool AllowAccessTokensViaBrowser { get; set; }
    public int AccessTokenLifetime { get; set; }
    public int SlidingRefreshTokenLifetime { get; set; }
    public TokenUsage RefreshTokenUsage { get; set; }
    public bool AllowOfflineAccess { get; set; }
    public TokenExpiration RefreshTokenExpiration { get; set; }
    public bool AlwaysIncludeUserClaimsInIdToken { get; set; }
    public ICollection<string> AllowedScopes { get; set; } = new List<string>();
}

public static class HashExtensions
{
    /// <summary>SHA-512 of the UTF-8 text, base64-encoded.</summary>
    public static string Sha512(this string input) => Convert.ToBase64String(SHA512.HashData(Encoding.UTF8.GetBytes(input)));
}

/// <summary>A stored grant (authorization code, refresh token, consent, ...), keyed by <see cref="Key"/>.</summary>
public class PersistedGrant
{
    public string Key { get; set; } = "";
    public string Type { get; set; } = "";
    public string? SubjectId { get; set; }
    public string? SessionId { get; set; }
    public string ClientId { get; set; } = "";
    public DateTime? Expiration { get; set; }
    public string Data { get; set; } = "";
}

public class ProfileDataRequestContext
{
    public ClaimsPrincipal Subject { get; set; } = new();
    public List<Claim> IssuedClaims { get; set; } = new();
}

public class IsActiveContext
{
    public bool IsActive { get; set; }
}
