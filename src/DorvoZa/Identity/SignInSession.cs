using System;
using System.Linq;
using System.Net;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Duende.IdentityModel.Client;
using Duende.IdentityModel.OidcClient;
using Microsoft.Extensions.Logging;

namespace DorvoZa.Identity;

/// <summary>
/// One browser sign-in: the loopback callback listener is already bound when the session exists;
/// <see cref="WaitForCallbackAsync"/> opens the authorize page in the browser, waits for the
/// provider's redirect and exchanges the code (PKCE) for tokens.
/// </summary>
internal sealed class SignInSession
{
    private readonly OidcClient _client;
    private readonly HttpListener _listener;
    private readonly IdentitySignInOptions _options;
    private readonly ILogger? _logger;

    public SignInSession(OidcClient client, HttpListener listener, IdentitySignInOptions options, ILogger? logger)
    {
        _client = client;
        _listener = listener;
        _options = options;
        _logger = logger;
    }

    /// <summary>
    /// Completes the sign-in. A provider rejection comes back as an unsuccessful user with its
    /// message; no callback within <see cref="IdentitySignInOptions.BrowserTimeout"/> throws
    /// <see cref="IdentityBrowserException"/>.
    /// </summary>
    public async Task<AuthenticatedUser> WaitForCallbackAsync(CancellationToken cancellationToken)
    {
        try
        {
            AuthorizeState state = await _client.PrepareLoginAsync(
                _options.AuthorizationQueryParameters is { } extra ? new Parameters(extra) : null,
                cancellationToken);
            DiagnosticsLogger.Write("SignIn", $"authorize at {_options.Authority}, state {DiagnosticsLogger.Fingerprint(state.State)}");
            IdentityBrowser.Launcher?.Invoke(state.StartUrl, nameof(SignInSession));

            Uri callback = await ReceiveCallbackAsync(cancellationToken);
            var query = System.Web.HttpUtility.ParseQueryString(callback.Query);
            if (query["error"] is { } error)
            {
                return Failed(IdentityErrorMessages.CreateProviderCallbackMessage(error, query["error_description"]));
            }

            LoginResult result = await _client.ProcessResponseAsync(callback.Query, state, cancellationToken: cancellationToken);
            if (result.IsError)
            {
                return Failed(string.IsNullOrWhiteSpace(result.ErrorDescription) ? result.Error : $"{result.Error}: {result.ErrorDescription}");
            }

            DiagnosticsLogger.Write("SignIn", $"signed in, access token {DiagnosticsLogger.Fingerprint(result.AccessToken)}");
            ClaimsPrincipal user = result.User;
            return new AuthenticatedUser
            {
                IsSuccess = true,
                IdentityId = user.FindFirst("sub")?.Value ?? string.Empty,
                DisplayName = user.FindFirst("name")?.Value ?? user.FindFirst("sub")?.Value ?? string.Empty,
                Email = user.FindFirst("email")?.Value,
                AccessToken = result.AccessToken,
                RefreshToken = result.RefreshToken,
                IdToken = result.IdentityToken,
                AccessTokenExpiresUtc = result.AccessTokenExpiration
            };
        }
        finally
        {
            _listener.Close();
        }
    }

    /// <summary>
    /// Waits for the redirect that carries a code or an error; other requests (favicon) get 404.
    /// </summary>
    private async Task<Uri> ReceiveCallbackAsync(CancellationToken cancellationToken)
    {
        using CancellationTokenSource timeout = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        timeout.CancelAfter(_options.BrowserTimeout);
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = await _listener.GetContextAsync().WaitAsync(timeout.Token);
            }
            catch (OperationCanceledException) when (!cancellationToken.IsCancellationRequested)
            {
                DiagnosticsLogger.Write("SignIn", "no browser callback before the timeout");
                throw new IdentityBrowserException();
            }

            Uri url = context.Request.Url!;
            string[] keys = System.Web.HttpUtility.ParseQueryString(url.Query).AllKeys!;
            if (!keys.Contains("code") && !keys.Contains("error"))
            {
                context.Response.StatusCode = 404;
                context.Response.Close();
                continue;
            }

            HtmlPages.Write(context, success: keys.Contains("code"));
            return url;
        }
    }

    private AuthenticatedUser Failed(string message)
    {
        _logger?.LogWarning("Sign-in failed: {Message}", message);
        DiagnosticsLogger.Write("SignIn", $"failed: {message}");
        return new AuthenticatedUser { IsSuccess = false, ErrorMessage = message };
    }
}
