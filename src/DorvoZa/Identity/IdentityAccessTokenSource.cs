/*
 * Hands out a bearer access token taken from the provider's last login result, and refreshes it
 * through the OIDC client when it has expired. All reads of the login result and the refresh call
 * happen inside one action queued on the OIDC lifecycle, so they run in turn with other queued
 * OIDC work. The token is captured in a local and returned after that action finishes.
 */
using Duende.IdentityModel.OidcClient;
using Microsoft.Extensions.Logging;

namespace DorvoZa.Identity;

/// <summary>
/// 消费 <see cref="IIdentityAccessTokenSource"/> 契约；在 Token 已过期时触发 OIDC 刷新链路。
/// </summary>
public class IdentityAccessTokenSource : IIdentityAccessTokenSource
{
    private readonly IOidcClientIdentityProvider _oidcProvider;
    private readonly IOidcLifecycle _lifecycle;
    private readonly ILogger<IdentityAccessTokenSource> _logger;

    /// <summary>
    /// 通过 DI 注入 OIDC 提供者、后台调度与日志。
    /// </summary>
    public IdentityAccessTokenSource(
        IOidcClientIdentityProvider oidcProvider,
        IOidcLifecycle lifecycle,
        ILogger<IdentityAccessTokenSource> logger)
    {
        _oidcProvider = oidcProvider;
        _lifecycle = lifecycle;
        _logger = logger;
    }

    /// <summary>
    /// 读取会话中的 Access Token 与过期时间；若已过期则经 OIDC 刷新并返回新 Token。
    /// </summary>
    public async Task<string?> GetAccessTokenAsync()
    {
        string? token = null;
        DateTimeOffset? expiresAt = null;
        var currentClient = _oidcProvider.Client;

        await _lifecycle.RunOnOidcThreadAsync(async () =>
        {
            var loginResult = _oidcProvider.LastLoginResult;
            // With no login yet, the action leaves token null and the method returns null.
            if (loginResult is null)
                return;

            if (!loginResult.IsError)
            {
                token = loginResult.AccessToken;
                expiresAt = loginResult.AccessTokenExpiration;

                // A token with no expiration is not returned here; it goes on to the refresh path
                // like an expired one.
                if (expiresAt.HasValue && expiresAt > DateTimeOffset.UtcNow)
                    return;

                _logger.LogInformation(
                    "Access token expired at {ExpiresAt}, attempting token refresh...",
                    expiresAt?.ToString("O"));

                var refreshResult = await currentClient!.RefreshTokenAsync(loginResult.RefreshToken);
                if (refreshResult.IsError)
                {
                    _logger.LogWarning(
                        "RefreshTokenAsync failed: {Error}",
                        refreshResult.Error);
                    return;
                }

                // On a successful refresh, the token issued by RefreshTokenAsync replaces the
                // expired one as the method's result.
                token = refreshResult.AccessToken;
                expiresAt = refreshResult.AccessTokenExpiration;
                return;
            }

            // A login result that carries an error yields null.
            token = null;
            return;
        });

        return token;
    }
}
