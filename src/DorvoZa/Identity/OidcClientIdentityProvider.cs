/*
 * Creates the Duende OidcClient from IdentityOptions and holds the latest LoginResult beside it.
 * OidcLifecycle, in the same file, gives callers a serial queue for OIDC work through its own
 * OidcEventLoop.
 */
using Duende.IdentityModel.OidcClient;
using Microsoft.Extensions.Logging;

namespace DorvoZa.Identity;

/// <summary>
/// 模块内唯一构造并持有 OIDC 客户端实例。
/// </summary>
public class OidcClientIdentityProvider : IOidcClientIdentityProvider
{
    /// <summary>
    /// 使用权威地址、客户端标识、回环回跳地址与审计范围构建 Duende OIDC 客户端。
    /// </summary>
    /// <param name="logger">承接客户端内部诊断。</param>
    public OidcClientIdentityProvider(ILogger logger)
    {
        Client = new OidcClient(new OidcClientOptions
        {
            Authority = IdentityOptions.Authority,
            ClientId = Environment.GetEnvironmentVariable("DORVOZA_AUTH_CLIENT_ID") ?? IdentityOptions.DefaultClientId,
            RedirectUri = IdentityOptions.RedirectUriPrefixes[0],
            LoggerFactory = logger.ToLoggerFactory(),
            LoadProfile = true,
            Scope = IdentityOptions.Scopes,
        });
    }

    /// <summary>与会话层共享的工作中客户端实例。</summary>
    public OidcClient Client { get; }

    /// <inheritdoc />
    public LoginResult? LastLoginResult { get; set; }
}

/// <summary>
/// 包装 <see cref="OidcClientIdentityProvider"/>，提供独立消息循环上的 FIFO 调度能力。
/// </summary>
public class OidcLifecycle : IOidcLifecycle, IDisposable
{
    private readonly OidcClientIdentityProvider _provider;
    private readonly OidcEventLoop _eventLoop;

    /// <summary>
    /// 包装给定的提供者并启动专用后台线程。
    /// </summary>
    public OidcLifecycle(OidcClientIdentityProvider provider)
    {
        _provider = provider;
        _eventLoop = new OidcEventLoop();
    }

    /// <inheritdoc />
    public Task RunOnOidcThreadAsync(Func<Task> action)
    {
        return _eventLoop.RunOnThreadAsync(action);
    }

    /// <summary>停止后台线程并释放事件循环资源。</summary>
    public void Dispose()
    {
        // Stop completes the queue, so actions already queued still run but no new ones can be
        // added.
        _eventLoop.Stop();
    }
}
