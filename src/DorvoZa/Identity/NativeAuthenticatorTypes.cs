using System.Net;
using System.Text;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;
using Duende.IdentityModel.OidcClient.Results;

namespace DorvoZa.Identity;

/// <summary>A desktop sign-in client (NativeAuthenticator).</summary>
public interface IAuthenticator
{
    Task<AuthenticateLoginResponse> Authenticate(string? username = null, string? password = null);
    Task<AuthenticateLogoutResponse> Logout(string identityToken);
    Task<AuthenticateTokenRefreshResponse> TokenRefresh(string refreshToken);
    Task<AuthenticateUserInfoResponse?> GetCurrentUser(string accessToken);
    Task<AuthenticateLoginResponse?> VerifyPKCE(string code);
    Task<AuthenticateLoginResponse?> VerifyCallback(AuthCallback callback);
}

public class AuthenticateLoginResponse
{
    public AuthenticateLoginResponse(LoginResult result)
    {
        Result = result;
        IsError = result.IsError;
        Error = result.IsError ? result.Error : null;
    }

    public AuthenticateLoginResponse(Exception exception)
    {
        IsError = true;
        Error = exception.Message;
    }

    public LoginResult? Result { get; }
    public bool IsError { get; }
    public string? Error { get; }
}

public class AuthenticateLogoutResponse
{
    public AuthenticateLogoutResponse(LogoutResult result) => Result = result;

    public LogoutResult Result { get; }
    public bool IsError => Result.IsError;
}

public class AuthenticateTokenRefreshResponse
{
    public AuthenticateTokenRefreshResponse(RefreshTokenResult result) => Result = result;

    public RefreshTokenResult Result { get; }
    public bool IsError => Result.IsError;
}

public class AuthenticateUserInfoResponse
{
    public AuthenticateUserInfoResponse(UserInfoResult result) => Result = result;

    public UserInfoResult Result { get; }
    public bool IsError => Result.IsError;
}

/// <summary>The query of the provider's redirect to the app (code, state, or error).</summary>
public class AuthCallback
{
    public string? Code { get; set; }
    public string? State { get; set; }
    public string? Scope { get; set; }
    public string? SessionState { get; set; }
    public string? Error { get; set; }
    public string? ErrorDescription { get; set; }

    public string ToQueryString() => string.Join("&", new (string Name, string? Value)[]
        {
            ("code", Code), ("state", State), ("scope", Scope), ("session_state", SessionState),
            ("error", Error), ("error_description", ErrorDescription),
        }
        .Where(p => p.Value is not null)
        .Select(p => $"{p.Name}={Uri.EscapeDataString(p.Value!)}"));
}

/// <summary>
/// Waits on http://127.0.0.1:{port}/ for the provider's redirect, answers the browser with a short page
/// (the message and a script), and returns the redirect's URL for OidcClient.
/// </summary>
public class SolsarexSimpleHttpListener
{
    private readonly int _port;
    private readonly string _message;
    private readonly string _script;

    public SolsarexSimpleHttpListener(int port, BrowserResultType browserResultType, string message, string script)
    {
        _port = port;
        BrowserResultType = browserResultType;
        _message = message;
        _script = script;
    }

    /// <summary>What the browser reported when it was opened.</summary>
    public BrowserResultType BrowserResultType { get; }

    public async Task<string> WaitForAuthenticationResult(CancellationToken cancellationToken = default)
    {
        using var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{_port}/");
        listener.Start();
        using var registration = cancellationToken.Register(listener.Stop);
        while (true)
        {
            var context = await listener.GetContextAsync();
            var url = context.Request.Url!.ToString();
            var isRedirect = context.Request.QueryString["code"] is not null || context.Request.QueryString["error"] is not null;
            var page = isRedirect
                ? $"<!doctype html><html><body><p>{WebUtility.HtmlEncode(_message)}</p><script>{_script}</script></body></html>"
                : "";
            var body = Encoding.UTF8.GetBytes(page);
            context.Response.StatusCode = isRedirect ? 200 : 404;
            context.Response.ContentType = "text/html; charset=utf-8";
            await context.Response.OutputStream.WriteAsync(body, cancellationToken);
            context.Response.Close();
            if (isRedirect)
            {
                return url;
            }
        }
    }
}

/// <summary>Waits on the redirect URI for the provider's answer and hands it back as a browser result.</summary>
public sealed class CustomRequestListener : IDisposable
{
    private readonly HttpListener _listener = new();

    public CustomRequestListener(Uri redirectUri)
    {
        var prefix = redirectUri.GetLeftPart(UriPartial.Path);
        _listener.Prefixes.Add(prefix.EndsWith('/') ? prefix : prefix + "/");
        _listener.Start();
    }

    public async Task<BrowserResult> WaitForCallbackAsync(TimeSpan timeout)
    {
        var contextTask = _listener.GetContextAsync();
        if (await Task.WhenAny(contextTask, Task.Delay(timeout)) != contextTask)
        {
            return new BrowserResult { ResultType = BrowserResultType.Timeout, Error = "No answer from the browser in time." };
        }

        var context = await contextTask;
        var body = Encoding.UTF8.GetBytes("<!doctype html><html><body><p>You can close this window now.</p></body></html>");
        context.Response.ContentType = "text/html; charset=utf-8";
        await context.Response.OutputStream.WriteAsync(body);
        context.Response.Close();
        return new BrowserResult { ResultType = BrowserResultType.Success, Response = context.Request.Url!.ToString() };
    }

    public void Dispose() => _listener.Close();
}
