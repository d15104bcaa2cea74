/*
 * Signs a user in by building a sign-in session and then awaiting that session's callback, and can
 * report the result as token information. SignInAsync refuses to run once the instance is marked
 * disposed. GetAccessTokenAsync chains onto SignInAsync and maps a successful user through
 * ToAccessTokenInfo, yielding null when sign-in faults; if its own token is canceled, the
 * continuation is canceled instead.
 */
using System;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Duende.IdentityModel.OidcClient;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace DorvoZa.Identity;

/// <summary>
/// Identity client that acquires tokens with <see cref="OidcClient"/> and hands the app token to the browser on a short-lived loopback HTTP server.
/// </summary>
public sealed partial class LoopbackHttpIdentityClient : IIdentityService, IDisposable
{
    private readonly IdentitySignInOptions _options;
    private readonly HttpClient _httpClient;
    private readonly ILogger<LoopbackHttpIdentityClient>? _logger;
    private bool _disposed;
    private readonly bool _ownsHttpClient;

    /// <summary>
    /// Initializes a new client.
    /// </summary>
    /// <param name="options">Optional identity configuration.</param>
    public LoopbackHttpIdentityClient(IdentitySignInOptions? options = null)
        : this(options, logger: null)
    {
    }

    /// <summary>
    /// Initializes a new client.
    /// </summary>
    /// <param name="options">Optional identity configuration.</param>
    /// <param name="logger">Optional logger.</param>
    /// <param name="httpClient">Optional HTTP client used for diagnostic network probes.</param>
    public LoopbackHttpIdentityClient(IdentitySignInOptions? options, ILogger<LoopbackHttpIdentityClient>? logger, HttpClient? httpClient = null)
    {
        _options = options ?? new IdentitySignInOptions();
        _logger = logger;
        if (httpClient is not null)
        {
            _httpClient = httpClient;
        }
        else
        {
            // Once a connection has had no incoming frames for 30 seconds, HTTP/2 keep-alive pings
            // go out, but only while requests are in flight. A connection with no reply within 10
            // seconds is dropped.
            SocketsHttpHandler socketHandler = new()
            {
                KeepAlivePingDelay = TimeSpan.FromSeconds(30),
                KeepAlivePingTimeout = TimeSpan.FromSeconds(10),
                KeepAlivePingPolicy = HttpKeepAlivePingPolicy.WithActiveRequests
            };
            _httpClient = new HttpClient(socketHandler)
            {
                Timeout = TimeSpan.FromSeconds(300)
            };
            // Set only on this branch, so it is true just when this instance created the client
            // rather than receiving one.
            _ownsHttpClient = true;
        }
    }

    /// <inheritdoc />
    public async Task<AuthenticatedUser> SignInAsync(CancellationToken cancellationToken = default)
    {
        ObjectDisposedException.ThrowIf(_disposed, nameof(LoopbackHttpIdentityClient));

        // Run invokes the delegate directly on the calling thread, so only the callback wait is
        // awaited.
        SignInSession session = SignInSessionRunner.Run(() => RunSignInCore(_options, _logger, _httpClient));
        return await session.WaitForCallbackAsync(cancellationToken);
    }

    /// <inheritdoc />
    public Task<AccessTokenInfo?> GetAccessTokenAsync(CancellationToken cancellationToken = default)
        => SignInAsync(cancellationToken)
            .ContinueWith(
                task => task.IsCompletedSuccessfully
                    ? (AccessTokenInfo?)ToAccessTokenInfo(task.Result)
                    : null,
                cancellationToken,
                TaskContinuationOptions.None,
                TaskScheduler.Default);

    private static async Task<bool> NotifySignInSuccessAsync(OidcClient client, string successPageReference)
    {
        // Built before the try block, so a reference that is not an absolute URI throws instead of
        // returning false.
        Uri localUri = new(successPageReference);
        using HttpClient httpClient = new()
        {
            Timeout = TimeSpan.FromSeconds(5)
        };

        using HttpRequestMessage request = new(HttpMethod.Get, localUri);
        // Asks the server to close the connection after its single response.
        request.Headers.ConnectionClose = true;

        try
        {
            using HttpResponseMessage response = await httpClient.SendAsync(request);
            // The status is read but not checked, so any response counts as success; only a failed
            // send or the 5-second timeout yields false.
            _ = response.StatusCode;
            return true;
        }
        catch
        {
            // Navigation may already have been handled by the embedded browser.
            return false;
        }
    }
}
