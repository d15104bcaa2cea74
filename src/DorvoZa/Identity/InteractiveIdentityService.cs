using System.Buffers.Binary;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO.Pipes;
using System.Net;
using System.Net.Http.Json;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Duende.IdentityModel.Client;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

#pragma warning disable CA1416 // This call site is reachable on all platforms. 'WindowsBackgroundService' is unsupported on: 'android', 'ios', 'maccatalyst', 'tvos'
namespace DorvoZa.Identity;

/// <summary>
/// Outcome of an interactive login: IsAuthenticated is true only through Success, while Cancelled
/// and Error leave User and AccessToken null and fill ErrorMessage.
/// </summary>
public record InteractiveAuthenticationResult(bool IsAuthenticated, OidcUserProfile? User, string? AccessToken, string? ErrorMessage = null)
{
    public static InteractiveAuthenticationResult Success(OidcUserProfile user, string accessToken) => new(true, user, accessToken);
    public static InteractiveAuthenticationResult Cancelled() => new(false, null, null, "Anmeldung wurde vom Benutzer abgebrochen");
    public static InteractiveAuthenticationResult Error(string message) => new(false, null, null, message);
}

public record OidcUserProfile(
    string Subject,
    string? Email,
    string? GivenName,
    string? FamilyName,
    string? Name,
    string? PreferredUsername,
    bool EmailVerified
)
{
    /// <summary>
    /// Falls back from Name to PreferredUsername to Email. For example, with Name null and
    /// PreferredUsername "jdoe" the result is "jdoe". After a login, PreferredUsername may hold the
    /// user_id value instead.
    /// </summary>
    public string? DisplayName => Name ?? PreferredUsername ?? Email;
}

public interface IInteractiveIdentityService
{
    Task<InteractiveAuthenticationResult> AuthenticateInteractiveAsync(CancellationToken cancellationToken = default);
    Task<bool> IsAuthenticatedAsync(CancellationToken cancellationToken = default);
    Task<OidcUserProfile?> GetUserAsync(CancellationToken cancellationToken = default);
    Task<string?> GetAccessTokenAsync(CancellationToken cancellationToken = default);
    Task LogoutAsync(CancellationToken cancellationToken = default);
    event EventHandler<bool>? AuthenticationStateChanged;
}

/// <summary>
/// Its only mutable state is the OidcClient from the latest login. Tokens live in secure storage,
/// not in fields, so a new instance still sees an earlier login.
/// </summary>
public class InteractiveIdentityService : IInteractiveIdentityService, IDisposable
{
    private readonly IConfigurationService _configService;
    private readonly SecureStorageService _secureStorage;
    private readonly ILogger<InteractiveIdentityService>? _logger;
    /// <summary>
    /// Replaced on every AuthenticateInteractiveAsync call with a client built from freshly read
    /// settings.
    /// </summary>
    private OidcClient? _oidcClient;
    private HttpClient? _httpClient;
    private HttpListener? _listener;

    public event EventHandler<bool>? AuthenticationStateChanged;

    public InteractiveIdentityService(
        IConfigurationService configService,
        SecureStorageService secureStorage,
        ILogger<InteractiveIdentityService>? logger = null)
    {
        _configService = configService;
        _secureStorage = secureStorage;
        _logger = logger;
    }

    /// <summary>
    /// Catches all exceptions and maps them to a result, so callers only ever see Success,
    /// Cancelled or Error. Settings are read first, the browser login runs, tokens are stored, and
    /// then a profile is built from the ID token claims plus an optional UserInfo lookup.
    /// </summary>
    public async Task<InteractiveAuthenticationResult> AuthenticateInteractiveAsync(CancellationToken cancellationToken = default)
    {
        try
        {
            _logger?.LogInformation("Starting interactive authentication...");

            var settings = await _configService.GetOidcSettingsAsync(cancellationToken);
            _logger?.LogInformation($"Using OIDC Authority: {settings.Authority}");
            _logger?.LogInformation($"Using ClientId: {settings.ClientId}");

            // Invalid settings return before any browser window or listener is created.
            if (!settings.IsValid())
            {
                _logger?.LogError("OIDC settings are invalid");
                return InteractiveAuthenticationResult.Error("OIDC-Konfiguration ist ungültig");
            }

            // Create system browser for authentication
            var browser = new LoopbackSystemBrowser();

            // Setup OIDC options
            var options = new OidcClientOptions
            {
                Authority = settings.Authority,
                ClientId = settings.ClientId,
                RedirectUri = browser.RedirectUri,
                PostLogoutRedirectUri = new Uri(new Uri(browser.RedirectUri), "logout").ToString(),
                Scope = settings.Scope,
                Browser = browser,
                Policy = new Policy
                {
                    RequireIdentityTokenSignature = true,
                    ValidateTokenIssuerName = true,
                    RequireAccessTokenHash = false
                },
                RefreshTokenInnerHttpHandler = new HttpClientHandler(),
                IdentityTokenValidator = new AuthServer.ClientBootstrap.JwtIdentityTokenValidator()
            };

            _oidcClient = new OidcClient(options);
            _logger?.LogInformation("Launching browser for login to {Authority}", settings.Authority);

            // Perform login
            var result = await _oidcClient.LoginAsync(new LoginRequest(), cancellationToken);

            _logger?.LogInformation($"Login Result - IsError: {result.IsError}");
            // This first check only logs the details; the second check below decides what result
            // to return.
            if (result.IsError)
            {
                _logger?.LogError($"Login Error: {result.Error}");
                _logger?.LogError($"Error Description: {result.ErrorDescription}");
            }

            if (result.IsError)
            {
                _logger?.LogWarning("Login failed or was cancelled: {Error}", result.Error);

                // Matched case-insensitively on the error code. For example, Error "access_denied"
                // gives Cancelled, while Error "invalid_grant" with description "code expired"
                // gives Error("code expired").
                if (result.Error?.Contains("cancel", StringComparison.OrdinalIgnoreCase) == true ||
                    result.Error?.Contains("access_denied", StringComparison.OrdinalIgnoreCase) == true)
                {
                    return InteractiveAuthenticationResult.Cancelled();
                }

                return InteractiveAuthenticationResult.Error(result.ErrorDescription ?? result.Error ?? "Unbekannter Fehler");
            }

            // Save tokens
            if (result.AccessToken != null)
            {
                // user_id and user_role are written only when an access token came back; the role
                // is always the constant "user".
                await _secureStorage.SetValueAsync("access_token", result.AccessToken, cancellationToken);
                
                // Save user_id if available in Claims
                var sub = result.User?.FindFirst("sub")?.Value;
                if (!string.IsNullOrEmpty(sub))
                {
                    _logger?.LogInformation("User ID (sub) from login claims: {UserId}", sub);
                    await _secureStorage.SetValueAsync("user_id", sub, cancellationToken);
                    await _secureStorage.SetValueAsync("user_role", "user", cancellationToken);
                }
            }
            // Stored separately from the access token; if no refresh token is returned, any
            // earlier stored value is left in place.
            if (result.RefreshToken != null)
            {
                await _secureStorage.SetValueAsync("refresh_token", result.RefreshToken, cancellationToken);
            }

            _logger?.LogInformation("Login successful");
            // Raised after the tokens are saved, so a handler that reads storage already sees the
            // new access token.
            AuthenticationStateChanged?.Invoke(this, true);

            // Debug log all claims
            if (result.User != null)
            {
                _logger?.LogInformation("Login claims: {Claims}", string.Join(", ", result.User.Claims.Select(c => $"{c.Type}={c.Value}")));
            }

            // Fetch user ID token if needed
            string? userId = result.User?.FindFirst("user_id")?.Value;
            // When the ID token has no user_id claim, the UserInfo endpoint is asked for one. A
            // failure there is only logged: userId stays null and the login still succeeds.
            if (string.IsNullOrEmpty(userId))
            {
                // Try to fetch from UserInfo endpoint explicitly
                try
                {
                    var userInfoClient = new HttpClient();
                    userInfoClient.SetBearerToken(result.AccessToken);
                    var userInfoResponse = await userInfoClient.GetFromJsonAsync<JsonElement>(settings.UserInfoEndpoint, cancellationToken);
                    if (userInfoResponse.TryGetProperty("user_id", out var idProp))
                    {
                        userId = idProp.GetString();
                    }
                }
                catch (Exception ex)
                {
                    _logger?.LogWarning(ex, "Failed to fetch user_id from UserInfo endpoint");
                }
            }

            // Subject becomes "" when there is no sub claim. PreferredUsername takes the user_id
            // first. bool.Parse accepts "true" or "false" in any case; any other email_verified
            // value throws FormatException, which the general catch turns into an Error result.
            var user = new OidcUserProfile(
                Subject: result.User?.FindFirst("sub")?.Value ?? "",
                Email: result.User?.FindFirst("email")?.Value,
                GivenName: result.User?.FindFirst("given_name")?.Value,
                FamilyName: result.User?.FindFirst("family_name")?.Value,
                Name: result.User?.FindFirst("name")?.Value,
                PreferredUsername: userId ?? result.User?.FindFirst("preferred_username")?.Value,
                EmailVerified: bool.Parse(result.User?.FindFirst("email_verified")?.Value ?? "false")
            );

            // Reports success even when no access token was issued, passing an empty string in
            // that case.
            return InteractiveAuthenticationResult.Success(user, result.AccessToken ?? "");
        }
        catch (OperationCanceledException)
        {
            // Covers cancellation thrown by the awaited settings, storage or HTTP calls. The
            // loopback browser reports its own cancellation as a UserCancel result rather than by
            // throwing.
            _logger?.LogInformation("Authentication was cancelled by user");
            return InteractiveAuthenticationResult.Cancelled();
        }
        catch (Exception ex)
        {
            // Every other failure becomes an Error whose message is prefixed with a localized
            // label.
            _logger?.LogError(ex, "Error during authentication");
            return InteractiveAuthenticationResult.Error($"Authentifizierungsfehler: {ex.Message}");
        }
    }


    /// <summary>
    /// Checks only whether a non-blank token is stored; it does not check expiry or ask the server.
    /// A storage failure counts as not authenticated.
    /// </summary>
    public async Task<bool> IsAuthenticatedAsync(CancellationToken cancellationToken = default)
    {
        try
        {
            var token = await _secureStorage.GetValueAsync("access_token", cancellationToken);
            return !string.IsNullOrWhiteSpace(token);
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Asks the UserInfo endpoint with the stored token on every call, so the result reflects the
    /// server rather than the login claims. A missing "sub" makes GetProperty throw, and a
    /// non-boolean email_verified makes GetBoolean throw; both end in the catch and return null, as
    /// do HTTP errors.
    /// </summary>
    public async Task<OidcUserProfile?> GetUserAsync(CancellationToken cancellationToken = default)
    {
        try
        {
            var token = await _secureStorage.GetValueAsync("access_token", cancellationToken);
            if (string.IsNullOrWhiteSpace(token))
                return null;

            var settings = await _configService.GetOidcSettingsAsync(cancellationToken);

            using var client = new HttpClient();
            client.SetBearerToken(token);
            var response = await client.GetFromJsonAsync<JsonElement>(settings.UserInfoEndpoint, cancellationToken);

            return new OidcUserProfile(
                Subject: response.GetProperty("sub").GetString() ?? "",
                Email: response.TryGetProperty("email", out var email) ? email.GetString() : null,
                GivenName: response.TryGetProperty("given_name", out var givenName) ? givenName.GetString() : null,
                FamilyName: response.TryGetProperty("family_name", out var familyName) ? familyName.GetString() : null,
                Name: response.TryGetProperty("name", out var name) ? name.GetString() : null,
                PreferredUsername: response.TryGetProperty("preferred_username", out var username) ? username.GetString() : null,
                EmailVerified: response.TryGetProperty("email_verified", out var verified) && verified.GetBoolean()
            );
        }
        catch (Exception ex)
        {
            _logger?.LogError(ex, "Error fetching user info");
            return null;
        }
    }

    /// <summary>
    /// Returns the stored token unchanged, or null when reading fails; it never refreshes or checks
    /// the token.
    /// </summary>
    public async Task<string?> GetAccessTokenAsync(CancellationToken cancellationToken = default)
    {
        try
        {
            return await _secureStorage.GetValueAsync("access_token", cancellationToken);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Order matters: both tokens are revoked at the server while they are still in storage, and
    /// only then removed locally. A revocation failure is logged and logout goes on.
    /// </summary>
    public async Task LogoutAsync(CancellationToken cancellationToken = default)
    {
        try
        {
            _logger?.LogInformation("Starting logout process...");

            // 1. Get OIDC settings
            var settings = await _configService.GetOidcSettingsAsync(cancellationToken);

            // 2. Revoke access token at the Identity Provider
            var accessToken = await _secureStorage.GetValueAsync("access_token", cancellationToken);
            if (!string.IsNullOrWhiteSpace(accessToken))
            {
                _logger?.LogInformation("Revoking access token...");
                try
                {
                    using var httpClient = new HttpClient();
                    var revocationRequest = new TokenRevocationRequest
                    {
                        Address = settings.RevocationEndpoint,
                        ClientId = settings.ClientId,
                        Token = accessToken,
                        TokenTypeHint = "access_token"
                    };

                    var response = await httpClient.RevokeTokenAsync(revocationRequest, cancellationToken);

                    if (response.IsError)
                    {
                        _logger?.LogWarning("Failed to revoke access token: {Error}", response.Error);
                    }
                    else
                    {
                        _logger?.LogInformation("Access token revoked successfully");
                    }
                }
                catch (Exception ex)
                {
                    _logger?.LogWarning(ex, "Error revoking access token, continuing with logout");
                }
            }

            // 3. Revoke refresh token if present
            var refreshToken = await _secureStorage.GetValueAsync("refresh_token", cancellationToken);
            if (!string.IsNullOrWhiteSpace(refreshToken))
            {
                _logger?.LogInformation("Revoking refresh token...");
                try
                {
                    using var httpClient = new HttpClient();
                    var revocationRequest = new TokenRevocationRequest
                    {
                        Address = settings.RevocationEndpoint,
                        ClientId = settings.ClientId,
                        Token = refreshToken,
                        TokenTypeHint = "refresh_token"
                    };

                    var response = await httpClient.RevokeTokenAsync(revocationRequest, cancellationToken);

                    if (response.IsError)
                    {
                        _logger?.LogWarning("Failed to revoke refresh token: {Error}", response.Error);
                    }
                    else
                    {
                        _logger?.LogInformation("Refresh token revoked successfully");
                    }
                }
                catch (Exception ex)
                {
                    _logger?.LogWarning(ex, "Error revoking refresh token, continuing with logout");
                }
            }

            // 4. Remove local tokens
            _logger?.LogInformation("Removing local tokens...");
            await _secureStorage.RemoveAsync("access_token", cancellationToken);
            await _secureStorage.RemoveAsync("refresh_token", cancellationToken);

            _logger?.LogInformation("Logout completed successfully");
            AuthenticationStateChanged?.Invoke(this, false);
        }
        catch (Exception ex)
        {
            // Reached when reading the settings or storage fails. The local tokens are still
            // removed, but the state event is not raised, and the exception goes back to the
            // caller.
            _logger?.LogError(ex, "Error during logout");
            // Even on error, we remove local tokens
            await _secureStorage.RemoveAsync("access_token", cancellationToken);
            await _secureStorage.RemoveAsync("refresh_token", cancellationToken);
            throw;
        }
    }

    /// <summary>
    /// Stops and closes the listener and disposes the HTTP client only when those fields are set.
    /// </summary>
    public void Dispose()
    {
        _listener?.Stop();
        _listener?.Close();
        _httpClient?.Dispose();
    }

    /// <summary>
    /// Shortcut that runs the interactive login with no cancellation token and keeps only the
    /// success flag.
    /// </summary>
    public async Task<bool> LoginAsync()
    {
        var result = await AuthenticateInteractiveAsync();
        return result.IsAuthenticated;
    }
}

/// <summary>
/// Cross-platform browser implementation for desktop apps using System.Diagnostics.Process.
/// </summary>
public class LoopbackSystemBrowser : IBrowser
{
    private readonly ILogger<LoopbackSystemBrowser>? _logger;
    /// <summary>
    /// Port for both the listener prefix and RedirectUri; the two must match for the callback to
    /// arrive.
    /// </summary>
    private readonly int _port;
    private readonly string _path;

    /// <summary>
    /// Read by InteractiveIdentityService to set the OIDC redirect and post-logout URIs.
    /// </summary>
    public string RedirectUri { get; }

    /// <summary>
    /// Uses the port from IpcHelper.GetAvailablePort, the default "/sso-callback" path and no
    /// logger.
    /// </summary>
    public LoopbackSystemBrowser() : this(IpcHelper.GetAvailablePort())
    {
    }

    public LoopbackSystemBrowser(int port, string path = "/sso-callback", ILogger<LoopbackSystemBrowser>? logger = null)
    {
        _port = port;
        _path = path;
        _logger = logger;
        RedirectUri = $"http://127.0.0.1:{port}{path}";
    }

    /// <summary>
    /// Handles exactly one callback request, then shuts the listener down. Errors and cancellation
    /// come back as a BrowserResult rather than an exception, so OidcClient can turn them into a
    /// login error.
    /// </summary>
    public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
    {
        _logger?.LogInformation("Opening browser for authentication: {StartUrl}", options.StartUrl);

        // HttpListener prefixes must end with "/", so the prefix is the redirect path plus a
        // slash; a callback such as /sso-callback?code=... then matches it.
        using var listener = new HttpListener();
        // Must match redirect_uri exactly (Localhost and path)
        listener.Prefixes.Add($"http://127.0.0.1:{_port}{_path}/");

        try
        {
            // Started before the browser opens, so the redirect cannot arrive before anyone is
            // listening.
            listener.Start();
            _logger?.LogDebug("LoopbackHttpListener started on {Prefix}", listener.Prefixes.First());

            // Open browser
            OpenBrowser(options.StartUrl);
            _logger?.LogInformation("Browser launched, waiting for callback...");

            // Wait for callback, allowing cancellation
            var contextTask = listener.GetContextAsync();
            // The infinite delay finishes only when the token is cancelled, so WhenAny returns
            // whichever comes first: the callback or the cancellation.
            var completedTask = await Task.WhenAny(contextTask, Task.Delay(Timeout.Infinite, cancellationToken));

            if (completedTask != contextTask)
            {
                // Caught by the filtered handler below and reported as UserCancel. The pending
                // GetContextAsync is ended when the listener stops in finally.
                throw new OperationCanceledException(cancellationToken);
            }

            // The task has already finished; awaiting it yields the context or rethrows any
            // listener error.
            var context = await contextTask;
            _logger?.LogInformation("Received callback from browser");

            // Extract URL
            var responseUrl = context.Request.Url?.ToString();

            // Return success HTML (auto-close attempt)
            var responseHtml = @"<!doctype html>
<html>
<head>
    <title>Authentication successful</title>
    <meta charset='utf-8'>
    <style>
        body { font-family: Arial, sans-serif; display: flex; align-items: center; justify-content: center; height: 100vh; margin: 0; background: #f0f0f0; }
        .container { text-align: center; background: white; padding: 40px; border-radius: 8px; box-shadow: 0 2px 10px rgba(0,0,0,0.1); }
        h1 { color: #4CAF50; }
    </style>
</head>
<body>
    <div class='container'>
        <h1>✓ Authentication successful</h1>
        <p>You can now close this window.</p>
    </div>
    <script>setTimeout(function() { window.close(); }, 1000);</script>
</body>
</html>";

            // ContentLength64 must be the byte count, not the character count; the check mark
            // alone takes three UTF-8 bytes.
            var buffer = System.Text.Encoding.UTF8.GetBytes(responseHtml);
            context.Response.ContentLength64 = buffer.Length;
            context.Response.ContentType = "text/html; charset=utf-8";
            context.Response.StatusCode = 200;
            await context.Response.OutputStream.WriteAsync(buffer, cancellationToken);
            context.Response.Close();

            _logger?.LogInformation("Authentication completed. Browser can now be closed.");

            // Response carries the full callback URL with its query string, which OidcClient
            // parses for the code and state. It is null if the request had no URL.
            return new BrowserResult
            {
                ResultType = BrowserResultType.Success,
                Response = responseUrl
            };
        }
        catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
        {
            // The filter means only cancellation of this call's token lands here; any other
            // OperationCanceledException falls to the general handler as UnknownError.
            _logger?.LogInformation("Authentication cancelled by user");
            return new BrowserResult { ResultType = BrowserResultType.UserCancel };
        }
        catch (Exception ex)
        {
            // Covers failures such as a listener that cannot start on the port, or a browser
            // launch that OpenBrowser rethrows.
            _logger?.LogError(ex, "Error during browser authentication");
            return new BrowserResult
            {
                ResultType = BrowserResultType.UnknownError,
                Error = ex.Message
            };
        }
        finally
        {
            // Runs on every path and frees the port, so the next login can listen again.
            listener.Stop();
            listener.Close();
            _logger?.LogDebug("LoopbackHttpListener stopped");
        }
    }

    /// <summary>
    /// With UseShellExecute, the URL as FileName is passed to the operating system shell, which
    /// opens the default handler for it. Failures are logged and rethrown, so InvokeAsync returns
    /// them as UnknownError.
    /// </summary>
    private void OpenBrowser(string url)
    {
        try
        {
            ProcessStartInfo psi = new()
            {
                FileName = url,
                UseShellExecute = true
            };
            Process.Start(psi);
            _logger?.LogDebug("Opened browser with URL: {Url}", url);
        }
        catch (Exception ex)
        {
            _logger?.LogError(ex, "Failed to open browser");
            throw;
        }
    }
}
