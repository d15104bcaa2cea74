using System.Text.Json.Serialization;

namespace DorvoZa.OAuth;

/// <summary>The social-login providers, from the configuration section OAuth:Providers:{name}.</summary>
public class OAuthConfigService(IConfiguration configuration)
{
    public OAuthProviderConfig? GetProvider(string name) =>
        configuration.GetSection($"OAuth:Providers:{name}").Get<OAuthProviderConfig>();
}

public class OAuthProviderConfig
{
    public string UserInfoUrl { get; set; } = "";
}

/// <summary>The provider's OpenID Connect userinfo answer.</summary>
public class SocialUserInfo
{
    [JsonPropertyName("sub")] public string Sub { get; set; } = "";
    [JsonPropertyName("name")] public string? Name { get; set; }
    [JsonPropertyName("preferred_username")] public string? PreferredUsername { get; set; }
    [JsonPropertyName("email")] public string? Email { get; set; }
    [JsonPropertyName("profile")] public string? Profile { get; set; }
    [JsonPropertyName("picture")] public string? Picture { get; set; }
    [JsonPropertyName("given_name")] public string? GivenName { get; set; }
    [JsonPropertyName("family_name")] public string? FamilyName { get; set; }
}
