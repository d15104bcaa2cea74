namespace DorvoZa.Identity;

/// <summary>
/// 异步提供（必要时刷新后的）OIDC Access Token，供 HTTP 客户端写入 Authorization 头。
/// </summary>
public interface IIdentityAccessTokenSource
{
    /// <summary>
    /// 返回有效的 Bearer Access Token；必要时先走刷新令牌更新本地缓存。
    /// </summary>
    /// <returns>Token 字符串；无可用会话时为 <see langword="null"/>。</returns>
    Task<string?> GetAccessTokenAsync();
}
