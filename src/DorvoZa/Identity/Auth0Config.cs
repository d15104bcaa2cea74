/*
 * Loads Auth0 settings from environment variables and checks that the fields a token request needs
 * are present; the login code builds a fresh instance on each call and validates it before use.
 */
namespace DorvoZa.Identity;

/// <summary>
/// Auth0 配置。从环境变量读取。
/// </summary>
public class Auth0Config
{
    public string Domain { get; set; } = string.Empty;
    public string ClientId { get; set; } = string.Empty;
    public string? ClientSecret { get; set; }
    public string Audience { get; set; } = string.Empty;
    public string? ApiEndpoint { get; set; }

    /// <summary>
    /// 从环境变量加载配置
    /// </summary>
    public static Auth0Config LoadFromEnvironment()
    {
        // Unset required variables become empty strings, while the secret and API endpoint stay
        // null when unset.
        return new Auth0Config
        {
            Domain = Environment.GetEnvironmentVariable("AUTH0_DOMAIN") ?? string.Empty,
            ClientId = Environment.GetEnvironmentVariable("AUTH0_CLIENT_ID") ?? string.Empty,
            ClientSecret = Environment.GetEnvironmentVariable("AUTH0_CLIENT_SECRET"),
            Audience = Environment.GetEnvironmentVariable("AUTH0_AUDIENCE") ?? string.Empty,
            ApiEndpoint = Environment.GetEnvironmentVariable("AUTH0_API_ENDPOINT")
        };
    }

    /// <summary>
    /// 验证配置是否完整
    /// </summary>
    public bool IsValid()
    {
        // Whitespace-only values count as missing, and the secret and API endpoint are not
        // checked.
        return !string.IsNullOrWhiteSpace(Domain)
            && !string.IsNullOrWhiteSpace(ClientId)
            && !string.IsNullOrWhiteSpace(Audience);
    }
}
