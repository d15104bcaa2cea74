using System.Diagnostics;
using System.Net;
using Duende.IdentityModel.OidcClient.Browser;

namespace DorvoZa.Identity;

/// <summary>
/// Browser used by OidcClient that:
///   1. Spins up a one-shot HttpListener on the loopback redirect URI.
///   2. Opens the user's default browser to the authorize URL.
///   3. Returns the captured redirect URL to the library, which validates it.
///
/// Cross-platform via Process.Start("https://...") on macOS, Linux, and Windows.
/// </summary>
public sealed class InstalledAppBrowser : IBrowser
{
    public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
    {
        // With no EndUrl the listener falls back to the same loopback address the client uses as
        // its default redirect URI.
        var listenUri = string.IsNullOrEmpty(options.EndUrl)
            ? new Uri("http://127.0.0.1:8765/callback")
            : new Uri(options.EndUrl);

        using var listener = new HttpListener();
        listener.Prefixes.Add(listenUri.GetLeftPart(UriPartial.Path) + "/");
        try
        {
            // The listener is started before the browser opens so the redirect cannot arrive
            // before anything is listening.
            listener.Start();
        }
        catch (HttpListenerException ex)
        {
            return new BrowserResult
            {
                ResultType   = BrowserResultType.UnknownError,
                Error        = $"Could not bind to {listenUri}: {ex.Message}",
            };
        }

        OpenInBrowser(options.StartUrl);

        try
        {
            // Only the first request is served; the listener is disposed on return, so a second
            // hit on the callback gets no response.
            var ctx = await listener.GetContextAsync().WaitAsync(cancellationToken);
            var url = ctx.Request.Url?.AbsoluteUri;

            // Friendly response page
            var html = "<html><body style=\"font-family:sans-serif;padding:40px\">" +
                       "<h2>DorvoZa sign-in complete</h2>" +
                       "<p>You can close this tab and return to DorvoZa.</p>" +
                       "</body></html>";
            var bytes = System.Text.Encoding.UTF8.GetBytes(html);
            ctx.Response.ContentType   = "text/html; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            await ctx.Response.OutputStream.WriteAsync(bytes, cancellationToken);
            ctx.Response.Close();

            // The full URL, query included, goes back to OidcClient, which checks state and
            // extracts the code.
            return url is null
                ? new BrowserResult { ResultType = BrowserResultType.UnknownError, Error = "empty callback" }
                : new BrowserResult { Response = url, ResultType = BrowserResultType.Success };
        }
        catch (OperationCanceledException)
        {
            // Cancellation via the token is reported as a user cancel, not an error.
            return new BrowserResult { ResultType = BrowserResultType.UserCancel };
        }
    }

    private static void OpenInBrowser(string url)
    {
        try
        {
            Process.Start(new ProcessStartInfo
            {
                FileName        = url,
                UseShellExecute = true,
            });
        }
        catch
        {
            // Fallbacks if Process.Start with UseShellExecute fails in some sandboxes
            if (OperatingSystem.IsWindows())  Process.Start("cmd", $"/c start \"\" \"{url}\"");
            else if (OperatingSystem.IsMacOS()) Process.Start("open",      url);
            else if (OperatingSystem.IsLinux()) Process.Start("xdg-open",  url);
        }
    }
}
