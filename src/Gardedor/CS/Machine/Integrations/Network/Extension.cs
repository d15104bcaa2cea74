using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Gardedor.CS.Machine.Integrations.Network;

public static class Extension
{
    /// <summary>A TCP port on 127.0.0.1 that is free now.</summary>
    public static int FindAvailablePort()
    {
        using var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    public static string ToBase64(this string value) => Convert.ToBase64String(Encoding.UTF8.GetBytes(value));

    public static string ToBase64(this byte[] value) => Convert.ToBase64String(value);
}
