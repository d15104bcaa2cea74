/*
 * Serialises asynchronous actions through a single-reader channel. RunOnThreadAsync wraps each
 * action so its outcome flows to a TaskCompletionSource, and one runner task reads and awaits the
 * actions in FIFO order, starting the next only after the previous one finishes.
 */
using System.Runtime.CompilerServices;
using System.Threading.Channels;
using Duende.IdentityModel.OidcClient;

namespace DorvoZa.Identity;

/// <summary>
/// 单线程推送队列：保证 OIDC 协议层操作与应用逻辑互不竞态。
/// </summary>
public sealed class OidcEventLoop
{
    private readonly Task _runnerTask;
    private readonly CancellationTokenSource _cancellationSource = new();
    private readonly Channel<Func<Task>> _eventChannel =
        Channel.CreateUnbounded<Func<Task>>(new UnboundedChannelOptions
        {
            AllowSynchronousContinuations = false,
            SingleReader = true,
        });

    /// <summary>
    /// 初始化并立即启动长时间运行的消费任务。
    /// </summary>
    public OidcEventLoop()
    {
        // LongRunning starts the runner on its own thread; after the first await it resumes on
        // pool threads, and the ordering comes from awaiting each action in turn.
        _runnerTask = Task.Factory.StartNew(
            RunnerEntryPointAsync,
            CancellationToken.None,
            TaskCreationOptions.HideScheduler | TaskCreationOptions.LongRunning,
            TaskScheduler.Default);
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void Stop()
    {
        // A second Stop returns here, so the writer is not completed twice.
        if (_cancellationSource.IsCancellationRequested)
            return;

        // Completing the writer lets the runner drain the actions already queued, after which the
        // runner loop ends.
        _eventChannel.Writer.Complete();
        _cancellationSource.Cancel();
        _cancellationSource.Dispose();
    }

    /// <summary>入队一条逻辑并在返回的 Task 上观察成功或异常。</summary>
    public Task RunOnThreadAsync(Func<Task> action)
    {
        // Asynchronous continuations keep the caller's code after the await from running inline on
        // the runner and holding up the queue.
        var tsc = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);

        _eventChannel.Writer.TryWrite(async () =>
        {
            try
            {
                await action().ConfigureAwait(false);
                tsc.TrySetResult();
            }
            catch (Exception error)
            {
                // Exceptions go only to the caller's task, so the runner loop keeps going after a
                // failing action.
                tsc.TrySetException(error);
            }
        });

        return tsc.Task;
    }

    private async Task RunnerEntryPointAsync()
    {
        while (await _eventChannel.Reader.WaitToReadAsync())
        {
            var action = await _eventChannel.Reader.ReadAsync();
            // An action that awaits another RunOnThreadAsync call would wait forever, because the
            // runner is busy with that action.
            await action();
        }
    }
}
