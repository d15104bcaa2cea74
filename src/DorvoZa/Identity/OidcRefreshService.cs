/*
 * Exchanges a refresh token for new tokens at an explicitly configured token endpoint, without
 * discovery. RefreshAsync validates its inputs, then sends the refresh_token grant through
 * Duende's RequestRefreshTokenAsync over a proxy-less HttpClient created for this call. An error
 * response becomes InvalidOperationException; otherwise the tokens are wrapped in
 * OidcRefreshResult together with the endpoint, issuer and client id that were used.
 */
using System.Net;
using Duende.IdentityModel.Client;
using Microsoft.Extensions.Logging;

namespace DorvoZa.Identity;

/// <summary>
/// OIDC 刷新结果
/// </summary>
public class OidcRefreshResult
{
    /// <summary>
    /// 新的访问令牌
    /// </summary>
    public string AccessToken { get; set; } = string.Empty;

    /// <summary>
    /// 新的刷新令牌（如果返回）
    /// </summary>
    public string? RefreshToken { get; set; }

    /// <summary>
    /// 新的身份令牌（如果返回）
    /// </summary>
    public string? IdentityToken { get; set; }

    /// <summary>
    /// 访问令牌过期时间（秒）
    /// </summary>
    public int ExpiresIn { get; set; }

    /// <summary>
    /// 本次请求使用的令牌端点
    /// </summary>
    public string? TokenEndpoint { get; set; }

    /// <summary>
    /// 本次刷新使用的 Issuer（可选）
    /// </summary>
    public string? Issuer { get; set; }

    /// <summary>
    /// 本次刷新使用的 ClientId
    /// </summary>
    public string? ClientId { get; set; }
}

/// <summary>
/// OIDC 刷新服务
/// 使用 refresh_token 获取新的 access_token
/// </summary>
public class OidcRefreshService
{
    /// <summary>
    /// 日志记录器实例
    /// </summary>
    private readonly ILogger<OidcRefreshService> _logger;

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="logger">日志记录器</param>
    public OidcRefreshService(ILogger<OidcRefreshService> logger)
    {
        _logger = logger;
    }

    /// <summary>
    /// 刷新访问令牌
    /// </summary>
    /// <param name="options">OIDC 登录选项（或其子集）</param>
    /// <param name="refreshToken">用于刷新的 refresh_token</param>
    /// <returns>刷新结果</returns>
    public async Task<OidcRefreshResult> RefreshAsync(OidcLoginOptions options, string refreshToken)
    {
        if (options == null)
        {
            throw new ArgumentNullException(nameof(options));
        }

        // TokenEndpoint must be filled in here, unlike sign-in, where discovery from Authority can
        // supply it.
        if (string.IsNullOrWhiteSpace(options.TokenEndpoint))
        {
            throw new ArgumentException("Token endpoint is required.", nameof(options));
        }

        if (string.IsNullOrWhiteSpace(options.ClientId))
        {
            throw new ArgumentException("Client identifier is required.", nameof(options));
        }

        if (string.IsNullOrWhiteSpace(refreshToken))
        {
            throw new ArgumentException("Refresh token is required.", nameof(refreshToken));
        }

        using var httpClient = new HttpClient(new HttpClientHandler
        {
            UseProxy = false,
            Proxy = null,
        });

        // ClientId was checked non-blank above, which the null-forgiving operator relies on. A
        // blank ClientSecret is passed through as given.
        var response = await httpClient.RequestRefreshTokenAsync(new RefreshTokenRequest
        {
            Address = options.TokenEndpoint,
            ClientId = options.ClientId!,
            ClientSecret = options.ClientSecret,
            RefreshToken = refreshToken,
        });

        // Error responses from the server come back through IsError, and the error code,
        // description and HTTP status are logged before throwing.
        if (response.IsError)
        {
            _logger.LogWarning("HTTP status: {StatusCode}", response.HttpStatusCode);
            _logger.LogWarning("使用 refresh_token 刷新令牌失败: {Error} - {ErrorDescription}", response.Error, response.ErrorDescription);
            throw new InvalidOperationException($"Refresh token exchange failed: {response.Error} - {response.ErrorDescription}");
        }else
        {
            _logger.LogInformation("成功刷新令牌。");
        }

        // RefreshToken and IdentityToken stay null when the response omits them. ExpiresIn is the
        // lifetime in seconds from expires_in, not an absolute time.
        return new OidcRefreshResult
        {
            AccessToken = response.AccessToken,
            RefreshToken = response.RefreshToken,
            IdentityToken = response.IdentityToken,
            ExpiresIn = response.ExpiresIn,
            TokenEndpoint = options.TokenEndpoint,
            Issuer = options.Authority,
            ClientId = options.ClientId,
        };
    }
}
