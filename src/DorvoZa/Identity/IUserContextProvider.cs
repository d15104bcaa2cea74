namespace DorvoZa.Identity;

/// <summary>
/// 只读当前已登录用户上下文，供旧版静态表达式等场景访问。
/// </summary>
public interface IUserContextProvider
{
    /// <summary>
    /// 当前缓存的用户上下文；无会话时为 <see langword="null"/>。
    /// </summary>
    UserContext? CurrentUser { get; }

    /// <summary>
    /// 是否已处于会话级登录状态（与 <see cref="CurrentUser"/> 非空一致）。
    /// </summary>
    bool IsLoggedIn { get; }
}
