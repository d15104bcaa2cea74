using System.Net;
using System.Net.Sockets;
using Serilog;
using ILogger = Serilog.ILogger;

namespace SYSAFEN.App.Desktop.Internal;

/// <summary>
/// TCP listener that SYSAFEN.Identity (and any other child process we spawn) can
/// connect to in order to send its log lines back through our Serilog pipeline.
///
/// Last-resort transport: bypasses every per-process logger config / sidecar
/// session / file race issue. The UI subscribes to <see cref="Messages"/> and
/// renders parsed Serilog JSON events live.
/// </summary>
internal static class LocalTcpListener
{
    /// <summary>Fires for every compact-JSON log line received from a forwarder.
    /// Subscribers are responsible for JSON-parsing the line. Delivered on a
    /// background thread.</summary>
    public static event Action<string>? Messages;

    public static int Port { get; private set; }

    /// <summary>Open a loopback listener on a free ephemeral port and start the
    /// accept loop. Safe to call once at startup; the parent passes the chosen
    /// port to children via env vars.</summary>
    public static void Start(ILogger logger)
    {
        // Port 0 asks the OS for a free ephemeral port; the real number is read back on the next
        // lines.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        logger.Information("Log forwarder listening on 127.0.0.1:{Port}", Port);

        // Fire-and-forget so Start returns at once; the loop runs for the process lifetime.
        _ = Task.Run(() => AcceptLoop(listener, logger));
    }

    private static async Task AcceptLoop(TcpListener listener, ILogger logger)
    {
        while (true)
        {
            try
            {
                var client = await listener.AcceptTcpClientAsync();
                // Each client gets its own reader task so one slow child never blocks accepting
                // others.
                _ = Task.Run(() => ReadClient(client, logger));
            }
            catch (Exception ex)
            {
                logger.Error(ex, "TCP log listener accept loop crashed");
                // Back off one second after an accept failure so a persistent error doesn't spin
                // the CPU and flood the log.
                await Task.Delay(1000);
            }
        }
    }

    private static async Task ReadClient(TcpClient client, ILogger logger)
    {
        using var _ = client;
        try
        {
            using var reader = new StreamReader(client.GetStream());
            string? line;
            while ((line = await reader.ReadLineAsync()) is not null)
            {
                // Blank lines carry no event and are dropped before reaching subscribers.
                if (line.Length == 0) continue;
                // Runs on this reader's thread; a throwing subscriber ends this client's loop via
                // the catch below.
                Messages?.Invoke(line);
            }
        }
        catch (Exception ex)
        {
            logger.Warning(ex, "TCP log client disconnected");
        }
    }
}
