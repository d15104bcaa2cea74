using System.Runtime.CompilerServices;

namespace DorvoZa.Identity;

/// <summary>
/// 由宿主注入的系统浏览器启动策略（生产实现调用外壳打开网页）。
/// </summary>
public static class IdentityBrowser
{
    /// <summary>
    /// 通过静态字段注入启动器，后续可被替换或记录。
    /// </summary>
    public static Action<string, string?>? Launcher =
        (url, callerMemberName) => SystemBrowserLauncher.Launch(url, callerMemberName);
}
