/*
 * Runs a background loop on a loopback HttpListener that pushes each request URL into an unbounded
 * channel and answers each request with the success page, until the token is cancelled.
 */
using System.Threading.Channels;

namespace DorvoZa.Identity;

/// <summary>
/// 本机回环监听器宿主：负责启动并通过 <see cref="Channel{T}"/> 投递授权回跳。
/// </summary>
public sealed class LoopbackHost
{
    /// <summary>
    /// 启动后台监听循环，将每次回跳原始 URL 写入返回的通道。
    /// </summary>
    /// <param name="cancellationToken">取消时停止监听并关闭通道写入端。</param>
    /// <returns>可通过 Reader 读取下一条 URL 的 <see cref="Channel{T}"/>。</returns>
    public Channel<string> Start(CancellationToken cancellationToken)
    {
        // The listener is created before the loop starts, so a port that cannot be bound throws
        // from Start rather than in the background.
        var listener = IdentityOptions.CreateListener();
        var channel = Channel.CreateUnbounded<string>();

        _ = Task.Run(async () =>
        {
            try
            {
                while (!cancellationToken.IsCancellationRequested)
                {
                    var getContextTask = listener.GetContextAsync();
                    // Cancelling completes the delay task, which wins WhenAny and ends the loop
                    // even while no request is pending.
                    var completed = await Task.WhenAny(getContextTask, Task.Delay(Timeout.Infinite, cancellationToken));
                    if (completed != getContextTask || cancellationToken.IsCancellationRequested)
                        break;

                    var context = getContextTask.Result;
                    var url = context.Request.Url?.ToString();
                    if (!string.IsNullOrEmpty(url))
                        await channel.Writer.WriteAsync(url, cancellationToken);
                    // The success page is sent whatever the URL contains; checking the URL is left
                    // to whoever reads the channel.
                    HtmlPages.Write(context, success: true);
                }
            }
            catch (OperationCanceledException)
            {
                // ignore
            }
            finally
            {
                try
                {
                    listener.Stop();
                    listener.Close();
                }
                catch
                {
                    // ignore shutdown race
                }

                // Completing the writer lets a reader waiting on the channel see that no more URLs
                // will arrive.
                channel.Writer.TryComplete();
            }
        }, cancellationToken);

        return channel;
    }
}
