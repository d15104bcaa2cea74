using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Duende.IdentityModel.OidcClient;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace DorvoZa.Identity;

public sealed partial class LoopbackHttpIdentityClient
{
    /// <summary>
    /// Binds the callback listener on a free port of 127.0.0.1 and builds the OIDC client whose
    /// redirect URI points at it; the returned session does the browser round trip.
    /// </summary>
    internal static SignInSession RunSignInCore(IdentitySignInOptions options, ILogger? logger, HttpClient http)
    {
        int port;
        using (TcpListener probe = new(IPAddress.Loopback, 0))
        {
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
        }

        string redirectUri = $"http://127.0.0.1:{port}/";
        HttpListener listener = new();
        listener.Prefixes.Add(redirectUri);
        try
        {
            listener.Start();
        }
        catch (HttpListenerException ex)
        {
            listener.Close();
            throw new IdentityHttpException($"The local sign-in callback could not listen on {redirectUri}.", ex);
        }

        OidcClient client = new(new OidcClientOptions
        {
            Authority = options.Authority,
            ClientId = options.ClientId,
            ClientSecret = options.ClientSecret,
            Scope = options.Scopes,
            RedirectUri = redirectUri,
            HttpClientFactory = _ => http,
            LoggerFactory = (logger ?? NullLogger.Instance).ToLoggerFactory(),
        });
        return new SignInSession(client, listener, options, logger);
    }

    private static AccessTokenInfo ToAccessTokenInfo(AuthenticatedUser user) => HttpCallbackIdentityClient.ToAccessTokenInfo(user);

    /// <inheritdoc />
    /// <remarks>The client keeps no tokens between calls, so there is no local session to end.</remarks>
    public Task SignOutAsync(CancellationToken cancellationToken = default)
    {
        ObjectDisposedException.ThrowIf(_disposed, nameof(LoopbackHttpIdentityClient));
        return Task.CompletedTask;
    }

    public void Dispose()
    {
        if (_disposed)
        {
            return;
        }

        _disposed = true;
        if (_ownsHttpClient)
        {
            _httpClient.Dispose();
        }
    }
}
