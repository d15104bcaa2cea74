namespace DorvoZa.Identity;

/// <summary>
/// 外置浏览器授权回跳：供宿主启动本机回环监听并等待一次回跳 URL。
/// </summary>
public static class LoopbackListenTask
{
    /// <summary>
    /// 构造监听器并等待回跳；宿主可在收到 URL 后继续 OidcClient.ProcessResponseAsync。
    /// </summary>
    /// <param name="expectedState">与授权 URL 上的 state 一致。</param>
    /// <returns>回跳完整 URL。</returns>
    public static async Task<string> WaitAsync(string expectedState)
    {
        // Disposing cancels the timeout and closes the listener, even when the wait throws
        // TimeoutException.
        using var listener = new LoopbackRedirectListener(expectedState);
        return await listener.WaitForCallbackAsync();
    }
}
