using Microsoft.Extensions.Logging;

namespace DorvoZa.Identity;

/// <summary>
/// 用户增删改或 Token 过期时，将会话层快照与 OIDC 后台状态同步。
/// </summary>
public interface IOidcTokenLifecycleHandler
{
    /// <summary>
    /// 当用户身份或 Token 元数据发生变化时，将新快照推送到 OIDC 侧（内部经后台线程执行）。
    /// </summary>
    /// <param name="newUser">新写入的用户上下文；清除登录时为 <see langword="null"/>。</param>
    /// <param name="accessToken">新的 Access Token；无 Token 时为 <see langword="null"/>。</param>
    /// <param name="accessTokenExpiresAt">Access Token 的过期时间。</param>
    /// <param name="refreshToken">刷新令牌；未持有时为 <see langword="null"/>。</param>
    /// <param name="refreshTokenExpiresAt">刷新令牌的过期时间。</param>
    /// <param name="idTokenHint">原始 id_token，用于 RP 登出提示。</param>
    /// <param name="sessionId">会话 ID。</param>
    /// <returns>异步任务。</returns>
    Task OnIdentityUpdatedAsync(
        UserContext? newUser,
        string? accessToken,
        DateTimeOffset? accessTokenExpiresAt,
        string? refreshToken,
        DateTimeOffset? refreshTokenExpiresAt,
        string? idTokenHint,
        string? sessionId);
}
