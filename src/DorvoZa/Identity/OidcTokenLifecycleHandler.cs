/*
 * Reacts to identity changes in two steps. It first queues a debug log on the OIDC lifecycle and
 * waits for it, then asks the token source for a token, which refreshes an expired one and
 * discards the result.
 */
using Microsoft.Extensions.Logging;

namespace DorvoZa.Identity;

/// <summary>
/// 读取最近一次登录/刷新响应，作为 Token 失效、登出等事件的数据来源。
/// </summary>
public class OidcTokenLifecycleHandler : IOidcTokenLifecycleHandler
{
    private readonly IOidcLifecycle _lifecycle;
    private readonly ILogger<OidcTokenLifecycleHandler> _logger;
    private readonly IIdentityAccessTokenSource _tokenSource;

    /// <summary>
    /// 注入调度、日志与既有 Token 源（用于在同步时按需刷新）。
    /// </summary>
    public OidcTokenLifecycleHandler(
        IOidcLifecycle lifecycle,
        ILogger<OidcTokenLifecycleHandler> logger,
        IIdentityAccessTokenSource tokenSource)
    {
        _lifecycle = lifecycle;
        _logger = logger;
        _tokenSource = tokenSource;
    }

    /// <inheritdoc />
    public async Task OnIdentityUpdatedAsync(
        UserContext? newUser,
        string? accessToken,
        DateTimeOffset? accessTokenExpiresAt,
        string? refreshToken,
        DateTimeOffset? refreshTokenExpiresAt,
        string? idTokenHint,
        string? sessionId)
    {
        await _lifecycle.RunOnOidcThreadAsync(() =>
        {
            _logger.LogDebug("OIDC event received — syncing session layer ...");
            return Task.CompletedTask;
        });
        // This call stays outside the queued action: the token source queues its own action, and
        // awaiting that from inside one would block the serial queue.
        await _tokenSource.GetAccessTokenAsync();
    }
}
