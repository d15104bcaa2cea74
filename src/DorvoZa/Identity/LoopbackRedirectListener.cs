/*
 * Waits on a loopback HttpListener for one browser redirect whose URL carries the expected state,
 * answers it with the success page and returns the URL. If three minutes pass first, it throws
 * TimeoutException.
 */
using System.Net;

namespace DorvoZa.Identity;

/// <summary>
/// 可复用的本机回环 HTTP 监听器（与 DorvoZa 桌面端逻辑对齐）。
/// </summary>
public sealed class LoopbackRedirectListener : IDisposable
{
    private readonly string _expectedState;
    private HttpListener? _listener;
    /// <summary>
    /// The three-minute timer starts when the instance is constructed, not when waiting begins.
    /// </summary>
    private readonly CancellationTokenSource _cts = new(TimeSpan.FromMinutes(3));

    /// <summary>
    /// 创建监听单次授权回跳 URL 的实例。
    /// </summary>
    /// <param name="expectedState">本次授权请求的 state，用于与回跳 URL 校验匹配。</param>
    public LoopbackRedirectListener(string expectedState) => _expectedState = expectedState;

    /// <summary>
    /// 阻塞等待直到收到包含工作 state 的回跳 URL，或超时 / 取消后抛出 <see cref="TimeoutException"/>。
    /// </summary>
    /// <returns>系统浏览器回调的完整 URL。</returns>
    public async Task<string> WaitForCallbackAsync()
    {
        _listener = IdentityOptions.CreateListener();
        try
        {
            while (!_cts.Token.IsCancellationRequested)
            {
                var getContextTask = _listener.GetContextAsync();
                var completed = await Task.WhenAny(getContextTask, Task.Delay(Timeout.Infinite, _cts.Token));

                // Only the timeout or Dispose completes the delay first; the loop then ends and
                // the method throws below.
                if (completed != getContextTask)
                    break;

                var context = getContextTask.Result;
                var url = context.Request.Url?.ToString();
                if (string.IsNullOrEmpty(url))
                    continue;

                // Both checks are plain substring tests on the whole URL; a request that fails
                // them is skipped and the wait goes on.
                if (!url.Contains("state=") || !url.Contains(_expectedState))
                    continue;

                HtmlPages.Write(context, success: true);
                return url;
            }
        }
        finally
        {
            // Cancelling here makes each instance serve one wait: a later call leaves the loop at
            // once and throws TimeoutException.
            _cts.Cancel();
            try
            {
                _listener?.Stop();
                _listener?.Close();
            }
            catch
            {
                // ignore shutdown race
            }
        }

        throw new TimeoutException("授权超时，请返回 DorvoZa 重新打开登录窗口。");
    }

    /// <summary>
    /// 取消监听并释放网络与定时器资源。
    /// </summary>
    public void Dispose()
    {
        _cts.Cancel();
        _cts.Dispose();
        _listener?.Close();
    }
}
