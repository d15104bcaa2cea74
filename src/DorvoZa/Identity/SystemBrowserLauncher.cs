namespace DorvoZa.Identity;

/// <summary>
/// 通过外壳启动系统默认浏览器。
/// </summary>
public static class SystemBrowserLauncher
{
    /// <summary>
    /// 使用外壳执行指定 URL。
    /// </summary>
    /// <param name="url">授权页、队列下载页等完整 URL。</param>
    /// <param name="callerMemberName">调用方成员名。</param>
    public static void Launch(string url, [System.Runtime.CompilerServices.CallerMemberName] string? callerMemberName = null)
    {
        // The caller name is discarded; it exists only so the signature matches the
        // IdentityBrowser.Launcher delegate.
        _ = callerMemberName;
        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
        {
            FileName = url,
            UseShellExecute = true,
        });
    }
}
