using System.Net;
using System.Net.Sockets;
using Duende.IdentityModel.OidcClient;
using IdentityModel.OidcClient.HttpListener;

namespace DorvoZa.Identity.Auth;

/// <summary>
/// Builds the desktop OidcClient: authorization code with PKCE, the system browser and a loopback
/// redirect on a free port of 127.0.0.1.
/// </summary>
public sealed class OidcClientFactory
{
    private readonly OidcConfig _config = OidcConfig.Load();

    public OidcClient CreateClient()
    {
        var port = FreeLoopbackPort();
        return new OidcClient(new OidcClientOptions
        {
            Authority = _config.Authority,
            ClientId = _config.ClientId,
            Scope = _config.Scope,
            RedirectUri = $"http://127.0.0.1:{port}/sso/",
            Browser = new DefaultSystemBrowser(port)
        });
    }

    private static int FreeLoopbackPort()
    {
        using var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }
}
