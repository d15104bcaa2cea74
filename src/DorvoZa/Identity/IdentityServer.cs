/*
 * Runs a loopback HTTP listener that receives an OIDC redirect and hands the authorization code or
 * error to a waiting caller. WaitForCallbackAsync stores a Pending under m_gate, arms a 30-second
 * timeout and starts the listener if it is not running. The background loop answers each request
 * with a fixed HTML page, reads the query string and completes the current Pending through
 * m_setPendingErrorAsync or m_setPendingSuccess, which clear m_pending under the same lock.
 * StopAsync cancels the loop, stops and closes the listener and releases the token sources;
 * DisposeAsync calls it.
 */
using System.Net;
using Microsoft.Extensions.Logging;

namespace DorvoZa.Identity;

/// <summary>
/// Stage of a pending login. The shown code sets AwaitingCallback when a Pending is created and
/// Processing when a code arrives.
/// </summary>
internal enum ServerState
{
    Idle,
    AwaitingCallback,
    Processing,
    Completed,
}

/// <summary>
/// Localhost HTTP listener for OIDC Authorization Code + PKCE callbacks.
/// While a login is pending, the server waits for the IdP's redirect and returns the
/// authorization code (or error) to the caller. Only one rendezvous is live at a time.
/// </summary>
public sealed class IdentityServer : IAsyncDisposable
{
    private sealed class Pending
    {
        /// <summary>
        /// Continuations run asynchronously, so TrySetResult inside m_gate does not run the
        /// waiter's code inline on the listener loop's thread.
        /// </summary>
        public TaskCompletionSource<IdentityCallbackResult> Tcs      { get; } = new(TaskCreationOptions.RunContinuationsAsynchronously);
        public CancellationToken   ExternalToken    { get; init; }
        public ServerState         State            { get; set; } = ServerState.AwaitingCallback;
    }

    /// <summary>
    /// Listener, loop task and loop cancellation source are created together in m_startListener and
    /// released together in StopAsync.
    /// </summary>
    private HttpListener?       m_listener;
    private Task?               m_loopTask;
    private CancellationTokenSource? m_cts;
    private CancellationTokenSource? m_cancelAfterTimeout;

    /// <summary>
    /// The single login slot; m_gate guards reads and writes of it and the listener start.
    /// </summary>
    private Pending? m_pending;
    private readonly object m_gate = new();

    private readonly ILogger m_log;

    public IdentityServer(ILogger log)
    {
        m_log = log;
    }

    /// Starts the loopback listener if not already running.
    private void m_startListener(CancellationToken ct)
    {
        if (m_listener is not null)
        {
            return;
        }

        if (!HttpListener.IsSupported)
        {
            throw new PlatformNotSupportedException("HttpListener is not supported on this platform.");
        }

        // The loop's token is linked to the token of the call that started the listener, so
        // cancelling that token or calling StopAsync ends the loop.
        m_cts = CancellationTokenSource.CreateLinkedTokenSource(ct);

        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(IdentityConfig.RedirectUri);
        listener.Start();
        m_listener = listener;
        // Not awaited here; it runs in the background and is kept so StopAsync can wait for it to
        // finish.
        m_loopTask = m_loopAsync(m_cts.Token);

        m_log.LogInformation("Identity callback server listening on {Prefix}", IdentityConfig.RedirectUri);
    }

    /// Awaits the IdP's redirect and returns the authorization code + error, if any.
    public async Task<IdentityCallbackResult> WaitForCallbackAsync(CancellationToken externalToken = default)
    {
        Pending pending;
        lock (m_gate)
        {
            pending = new Pending
            {
                ExternalToken    = externalToken,
                State            = ServerState.AwaitingCallback,
            };
            // A later call replaces this slot, and the loop then completes only the newer Pending.
            m_pending = pending;
            // Kept in a field so the catch below can tell a timeout from an external cancellation.
            m_cancelAfterTimeout = new CancellationTokenSource(TimeSpan.FromSeconds(30));
            
            // Called inside the lock so concurrent callers cannot both create a listener; it
            // returns at once if one is already running.
            m_startListener(externalToken);
        }

        try
        {
            using CancellationTokenSource either = CancellationTokenSource.CreateLinkedTokenSource(externalToken, m_cancelAfterTimeout?.Token ?? CancellationToken.None);
            CancellationToken token = either.Token;

            // If the result has already been set, TrySetCanceled does nothing. Otherwise the await
            // below throws an OperationCanceledException, which is turned into a Cancelled result.
            await using (token.Register(() => pending.Tcs.TrySetCanceled(token)))
            {
                return await pending.Tcs.Task;
            }
        }
        catch (OperationCanceledException)
        {
            string message = m_cancelAfterTimeout.IsCancellationRequested ? "The login process expired after 30 seconds. Please restart login." : "The login process was cancelled by you.";

            return new IdentityCallbackResult
            {
                Code = null,
                Error = IdentityError.Cancelled.ToString(),
                ErrorMessage = message

            };
        }
        catch (Exception ex)
        {
            m_log.LogError(ex, "Unhandled exception while waiting for login.");

            return new IdentityCallbackResult
            {
                Code = null,
                Error = IdentityError.ServerRefused.ToString(),
                ErrorMessage = $"Unhandled exception while waiting for login: {ex}. Please contact support at {IdentityConfig.Email} ASAP."
            };
        }
        finally
        {
            lock (m_gate)
            {
                // Clears the slot only if it still holds this call's Pending. A newer call may
                // have replaced it, or a setter may already have cleared it.
                if (ReferenceEquals(m_pending, pending))
                {
                    m_pending = null;
                }
            }
        }
    }

    /// Background loop: handles incoming HTTP requests until the listener is stopped.
    private async Task m_loopAsync(CancellationToken ct)
    {
        if (!HttpListener.IsSupported || m_listener == null)
        {
            return;
        }

        while (!ct.IsCancellationRequested)
        {
            HttpListenerContext ctx;

            try
            {
                ctx = await m_listener.GetContextAsync();
            }
            catch (Exception) when (ct.IsCancellationRequested)
            {
                return;
            }
            catch (HttpListenerException ex)
            {
                // This error code gets a fixed message. Other listener errors log their own
                // message, and the loop keeps listening.
                string message = ex.ErrorCode == 995
                    ? "Server busy. No port available."
                    : ex.Message;

                m_log.LogWarning("HttpListener error: {Message}", message);
                continue;
            }
            catch (Exception ex)
            {
                m_log.LogWarning("Unhandled exception on server. Reason: {Ex}", ex);
                continue;
            }

            // Standard OAuth redirect parameters; an absent key yields null.
            string? code  = ctx.Request.QueryString["code"];
            string? err   = ctx.Request.QueryString["error"];
            string? errDesc = ctx.Request.QueryString["error_description"];

            // The browser gets the same page before the values are checked, even when no login is
            // pending or the callback carries an error.
            m_sendCloseResponse(ctx);

            Pending? pending;
            lock (m_gate)
            {
                // A snapshot used only for the check below. The setters re-read m_pending under
                // the lock, so a slot cleared in between is a no-op.
                pending = m_pending;
            }

            if (pending is null)
            {
                m_log.LogWarning("Callback received with no pending login.");
                continue;
            }

            if (!string.IsNullOrEmpty(err))
            {
                // For example, err "access_denied" with errDesc "denied" gives "access_denied:
                // denied"; without a description the message is just the error.
                string message = string.IsNullOrEmpty(errDesc) ? err : $"{err}: {errDesc}";
                m_setPendingErrorAsync(err, message, _ => true);
                continue;
            }

            if (string.IsNullOrEmpty(code))
            {
                m_setPendingErrorAsync("missing_code", "The IdP callback did not include an authorization code.", _ => true);
                continue;
            }

            m_setPendingSuccess(code);
        }
    }

    /// <summary>
    /// Fails the current Pending only if the predicate, evaluated under the lock, accepts it. The
    /// slot is then cleared, so later callbacks find no pending login.
    /// </summary>
    private void m_setPendingErrorAsync(string error, string errorMessage, Func<Pending, bool> predicate)
    {
        lock (m_gate)
        {
            if (m_pending is null || !predicate(m_pending))
            {
                return;
            }

            m_pending.Tcs.TrySetResult(new IdentityCallbackResult
            {
                Code         = null,
                Error        = error,
                ErrorMessage = errorMessage,
            });

            m_pending = null;
        }
    }

    private void m_setPendingSuccess(string code)
    {
        lock (m_gate)
        {
            if (m_pending is null)
            {
                return;
            }

            // Marked under the lock before the result is published and the slot is cleared.
            m_pending.State = ServerState.Processing;

            m_pending.Tcs.TrySetResult(new IdentityCallbackResult
            {
                Code         = code,
                Error        = null,
                ErrorMessage = null,
            });

            m_pending = null;
        }
    }

    private void m_sendCloseResponse(HttpListenerContext ctx)
    {
        try
        {
            string html = "<!doctype html><html><head><title>Login Complete</title>"
                                    + "<style>body{font-family:sans-serif;text-align:center;padding:40px}</style></head>"
                                    + "<body><h2>Login Complete</h2><p>Please return to the application.</p></body></html>";

            byte[] buf = System.Text.Encoding.UTF8.GetBytes(html);

            ctx.Response.ContentType     = "text/html; charset=utf-8";
            // The length is the UTF-8 byte count, not the character count of the string.
            ctx.Response.ContentLength64 = buf.Length;
            ctx.Response.KeepAlive       = false;
            // Writes the body and closes the response without keep-alive, so each browser request
            // gets one response.
            ctx.Response.Close(buf, willBlock: false);
        }
        catch (Exception ex)
        {
            // A failed write is only logged, and the loop still processes the callback's query
            // values.
            m_log.LogDebug(ex, "Failed to write back login response to browser.");
        }
    }

    /// Stops the listener and loop.
    public async Task StopAsync()
    {
        // Cancelling before Stop lets the loop's cancellation filter treat the resulting
        // GetContextAsync exception as shutdown. The loop is awaited before Close.
        m_cts?.Cancel();

        if (m_listener is not null)
        {
            try
            {
                m_listener.Stop();
            }
            catch { }

            try
            {
                await (m_loopTask ?? Task.CompletedTask);
            }
            catch { }

            m_listener.Close();
            m_listener = null;
        }

        // With m_listener reset to null, a later WaitForCallbackAsync starts a new listener.
        m_loopTask = null;
        m_cts?.Dispose();
        m_cts = null;

        m_cancelAfterTimeout?.Dispose();
        m_cancelAfterTimeout = null;
    }

    /// <summary>
    /// Any failure from StopAsync is logged as a warning and not rethrown.
    /// </summary>
    public async ValueTask DisposeAsync()
    {
        try
        {
            await StopAsync();
        }
        catch (Exception ex)
        {
            m_log.LogWarning("Failed to fully dispose: {Exception}", ex);
        }
    }
}
