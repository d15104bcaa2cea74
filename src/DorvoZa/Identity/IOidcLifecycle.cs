namespace DorvoZa.Identity;

/// <summary>
/// 后台串行化访问 OIDC 协议层，避免与 UI 线程并发操作 Token 状态。
/// </summary>
public interface IOidcLifecycle
{
    /// <summary>
    /// 在 OIDC 后台线程上执行指定异步委托。
    /// </summary>
    /// <param name="action">要执行的逻辑。</param>
    Task RunOnOidcThreadAsync(Func<Task> action);
}
