using Microsoft.Extensions.Primitives;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace DorvoZa.Identity;

public static class LoopbackServer
{
#if WINDOWS
    public static Task StartAsync(CancellationToken ct)
    {
        return Task.CompletedTask;
    }
#else
    public static Task StartAsync(CancellationToken ct)
    {
        // Simple TCP listener on loopback for /callback if needed
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        return Task.CompletedTask;
    }
#endif
}
