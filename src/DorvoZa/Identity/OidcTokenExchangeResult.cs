namespace DorvoZa.Identity;

/// <summary>
/// OIDC 授权码交换结果
/// </summary>
public class OidcTokenExchangeResult
{
    /// <summary>
    /// 访问令牌（用于后续 Bearer 请求）
    /// </summary>
    public string AccessToken { get; set; } = string.Empty;

    /// <summary>
    /// 刷新令牌（如果上游返回）
    /// </summary>
    public string? RefreshToken { get; set; }
    
    /// <summary>
    /// 身份验证令牌（如果上游返回）
    /// </summary>
    public string? IdentityToken { get; set; }

    /// <summary>
    /// 令牌有效期（秒）
    /// </summary>
    public int ExpiresIn { get; set; }

    /// <summary>
    /// 令牌类型（例如：Bearer）
    /// </summary>
    public string? TokenType { get; set; }

    /// <summary>
    /// 原始响应 JSON（仅用于调试）
    /// </summary>
    public string? RawResponse { get; set; }
}
