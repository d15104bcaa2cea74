using System.Net.Sockets;
using System.Text;

namespace SYSAFEN.Identity.Internal;

/// <summary>
/// Last-resort log sink. Pipes compact JSON log lines to the parent process
/// (SYSAFEN.App.Desktop) over a loopback TCP socket so its Serilog + UI log viewer
/// can pick them up. The port comes from the SYSAFEN_LOG_PORT env var (set by the
/// parent when it spawned us). Best-effort: if the connection can't be
/// established or a write fails, the sink goes silent — file logging still has
/// the same data.
/// </summary>
internal sealed class LocalTcpSink : IDisposable
{
    /// <summary>
    /// Null when the port variable is missing or unparsable, the connect times out or throws; Write
    /// checks this first so every later call is a no-op.
    /// </summary>
    private readonly StreamWriter? _writer;
    private readonly Lock _gate = new();
    private bool _broken;

    /// <summary>Connect to 127.0.0.1:&lt;port&gt;. Port is read from SYSAFEN_LOG_PORT;
    /// if absent or invalid, the sink is a silent no-op.</summary>
    public LocalTcpSink()
    {
        var portStr = Environment.GetEnvironmentVariable("SYSAFEN_LOG_PORT");
        // int.TryParse accepts out-of-range values like 70000 or -1; ConnectAsync then throws and
        // the catch below turns that into the silent no-op.
        if (string.IsNullOrWhiteSpace(portStr) || !int.TryParse(portStr, out var port))
            return;

        try
        {
            var client = new TcpClient();
            // 1s connect timeout. We're on loopback so a successful connect is
            // effectively instant; if the parent isn't listening, fail fast
            // rather than blocking EngineHost's startup for the OS's default
            // multi-second timeout.
            var connectTask = client.ConnectAsync(System.Net.IPAddress.Loopback, port);
            // On timeout the pending connect is abandoned by disposing the client, so no half-open
            // socket is kept.
            if (!connectTask.Wait(TimeSpan.FromSeconds(1)))
            {
                client.Dispose();
                return;
            }

            // UTF8Encoding(false) omits the BOM, so the first line the parent reads starts with
            // JSON, not a stray preamble.
            _writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false))
            {
                AutoFlush = true,
            };
        }
        catch (Exception ex)
        {
            // Silent fallback — file sink still has the logs. But write so we
            // can diagnose "no logs in parent UI" reports.
            LogErrorFile.Write($"TCP connect to 127.0.0.1:{port} failed: {ex.GetType().Name}: {ex.Message}");
            _writer = null;
        }
    }

    /// <summary>Send an already-formatted JSON log line. Best-effort —
    /// any IO exception silently disables further writes from this sink.</summary>
    public void Write(string compactJsonLine)
    {
        if (_writer is null) return;

        // Serializes writers so concurrent log events never interleave partial lines on the
        // stream.
        lock (_gate)
        {
            if (_broken) return;
            try
            {
                // AutoFlush pushes each line immediately, so a write failure surfaces here rather
                // than at Dispose.
                _writer.WriteLine(compactJsonLine);
            }
            catch
            {
                // Intentionally swallow. Once we can't talk to the parent,
                // there's no value in retrying per-event.
                _broken = true;
            }
        }
    }

    public void Dispose()
    {
        lock (_gate)
        {
            // Disposing can flush to a dead socket; failures are ignored since the sink is already
            // best-effort.
            try { _writer?.Dispose(); } catch { }
        }
    }
}
