/*
 * Runs the OidcClient browser step as a loopback flow: it opens an HttpListener on the end URL,
 * launches the start URL in an external browser and waits up to five minutes for a single callback
 * request. Only a POST callback counts as success, and its raw form body goes back as the
 * BrowserResult response for OidcClient to parse; any other method gets a 405 page.
 * OpenExternalAsync picks a launcher for the current OS, BuildHtmlPage renders the page left in
 * the browser tab, and ToListenerRequestMethod maps the HTTP verb onto the private enum used by
 * the switch.
 */
using System.Diagnostics;
using System.Net;
using System.Text;
using System.Web;
using Duende.IdentityModel.OidcClient.Browser;
using System.Net.WebSockets;

/// <summary>
/// Custom browser for DorvoZa monthly compliance report.
/// </summary>
namespace DorvoZa.Identity.Services;

public class DorvoZaBrowser : IBrowser
{
    /// <summary>
    /// 300000 ms is five minutes, the figure quoted in the timeout error message.
    /// </summary>
    private readonly int _timeoutInMs = 300000;

    /// <summary>
    /// Every outcome, including exceptions, is returned as a BrowserResult rather than thrown, so
    /// OidcClient always gets a result type to act on.
    /// </summary>
    public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
    {
        try
        {
            var idpUrl = options.StartUrl;
            using var listener = new HttpListener();
            // HttpListener requires each prefix to end with a slash; an EndUrl without one throws
            // here and ends up as an UnknownError result from the outer catch.
            listener.Prefixes.Add(options.EndUrl);
            // The listener is started before the browser is launched so that a fast redirect
            // cannot reach the port before anything is listening.
            listener.Start();

            // The launch is not awaited; waiting for the callback starts right after it.
            _ = OpenExternalAsync(idpUrl);

            var contextTask = listener.GetContextAsync();
            // If cancellationToken is cancelled, this delay completes as cancelled, WhenAny
            // returns it, and the call is reported as a timeout rather than as an error.
            var timeoutTask = Task.Delay(_timeoutInMs, cancellationToken);

            var completedTask = await Task.WhenAny(contextTask, timeoutTask);

            if (completedTask == timeoutTask)
            {
                // Stop and Close failures are ignored so the timeout result is still returned.
                try { listener.Stop(); listener.Close(); } catch { }
                return new BrowserResult
                {
                    ResultType = BrowserResultType.Timeout,
                    Error = "Authentication timed out (5 minutes)."
                };
            }

            // The task has already completed here, so awaiting it only unwraps the context or
            // rethrows a listener failure into the outer catch.
            var context = await contextTask;

            switch (ToListenerRequestMethod(context.Request.HttpMethod))
            {
                case ListenerRequestMethod.Post:
                    string formBody;
                    // The body is decoded with the encoding the request declares; with form_post
                    // it carries the authorization response fields.
                    using (var reader = new StreamReader(context.Request.InputStream, context.Request.ContentEncoding))
                        formBody = await reader.ReadToEndAsync();

                    context.Response.StatusCode = 200;
                    context.Response.ContentType = "text/html";
                    var successHtml = BuildHtmlPage("Authentication successful", "You can close this window and return to the application.");
                    var successBytes = Encoding.UTF8.GetBytes(successHtml);
                    // ContentLength64 must be set before any bytes are written to the output
                    // stream.
                    context.Response.ContentLength64 = successBytes.Length;
                    await context.Response.OutputStream.WriteAsync(successBytes, 0, successBytes.Length);
                    // The response is closed before the listener stops so the browser receives the
                    // whole page.
                    context.Response.OutputStream.Close();
                    listener.Stop();
                    listener.Close();
                    // The unparsed form body is returned; OidcClient reads code and state from it
                    // itself.
                    return new BrowserResult { Response = formBody, ResultType = BrowserResultType.Success };
                default:
                    // A GET or any other verb lands here, for example a query-string redirect when
                    // the server ignored response_mode=form_post.
                    context.Response.StatusCode = 405;
                    context.Response.ContentType = "text/html";
                    var invalidHtml = BuildHtmlPage("Invalid request", "Only POST method is supported for login callback.");
                    var invalidBytes = Encoding.UTF8.GetBytes(invalidHtml);
                    context.Response.ContentLength64 = invalidBytes.Length;
                    await context.Response.OutputStream.WriteAsync(invalidBytes, 0, invalidBytes.Length);
                    context.Response.OutputStream.Close();
                    listener.Stop();
                    listener.Close();
                    return new BrowserResult
                    {
                        ResultType = BrowserResultType.UnknownError,
                        Error = "Method not allowed"
                    };
            }

        }
        catch (Exception ex)
        {
            // Exception messages, such as a listener that cannot bind its prefix, are passed back
            // as the error text.
            return new BrowserResult
            {
                ResultType = BrowserResultType.UnknownError,
                Error = ex.Message
            };
        }
    }

    /// <summary>
    /// Title and description are HTML-encoded before insertion; the doubled braces in the
    /// interpolated verbatim string produce literal CSS braces.
    /// </summary>
    private static string BuildHtmlPage(string title, string description)
    {
        var encodedTitle = HttpUtility.HtmlEncode(title);
        var encodedDescription = HttpUtility.HtmlEncode(description);

        return $@"<!DOCTYPE html>
<html lang=""en"">
<head>
  <meta charset=""utf-8"">
  <meta name=""viewport"" content=""width=device-width, initial-scale=1"">
  <title>{encodedTitle}</title>
  <style>
    :root {{ color-scheme: light dark; }}
    body {{ font-family: system-ui, -apple-system, Segoe UI, Roboto, sans-serif; padding: 24px; }}
    .container {{ max-width: 600px; margin: 0 auto; }}
    h1 {{ margin-bottom: 12px; }}
    p {{ margin-top: 0; }}
    .window {{ background: hsl(270, 100%, 25%); color: #eef; padding: 20px; border-radius: 12px; font-family: 'Cambria'; font-size: 12pt; box-shadow: 0 2px 6px rgba(0,0,0,0.5); }}
  </style>
</head>
<body>
  <div class=""container"">
    <h1>{encodedTitle}</h1>
    <p>{encodedDescription}</p>
    <div class=""window"">
      You can now return to the DorvoZa <b>Create Monthly Compliance Report</b> to continue
    </div>
  </div>
</body>
</html>";
    }

    /// <summary>
    /// On Windows it works through a fallback chain: shell-executing the URL, then rundll32's URL
    /// handler, then the BROWSER environment variable, then cmd and powershell. Linux uses xdg-open
    /// and macOS uses open, and on any other OS nothing is started. An exception that escapes is
    /// rethrown as InvalidOperationException carrying the URL for manual use.
    /// </summary>
    private static async Task OpenExternalAsync(string url)
    {
        try
        {
            if (OperatingSystem.IsWindows())
            {
                try
                {
                    var psi = new ProcessStartInfo
                    {
                        FileName = url,
                        UseShellExecute = true
                    };
                    Process.Start(psi);
                }
                catch
                {
                    try
                    {
                        var psi = new ProcessStartInfo
                        {
                            FileName = "rundll32.exe",
                            Arguments = $"url.dll,FileProtocolHandler {url}",
                            UseShellExecute = false,
                            CreateNoWindow = true
                        };
                        Process.Start(psi);
                    }
                    catch
                    {
                        // Reached only when both shell execution and rundll32 have thrown.
                        var envBrowser = Environment.GetEnvironmentVariable("BROWSER");
                        if (!string.IsNullOrWhiteSpace(envBrowser))
                        {
                            // Surrounding quotes are trimmed so the variable can hold a quoted
                            // path.
                            var exe = envBrowser.Trim('"');
                            var psi = new ProcessStartInfo { FileName = exe, Arguments = url, UseShellExecute = false, CreateNoWindow = true };
                            try
                            {
                                Process.Start(psi);
                            }
                            catch
                            {
                                // Second try with the path wrapped in quotes; if this also throws,
                                // the outer catch converts it.
                                var psi2 = new ProcessStartInfo { FileName = $"\"{exe}\"", Arguments = url, UseShellExecute = false, CreateNoWindow = true };
                                Process.Start(psi2);
                            }
                        }
                        else
                        {
                            // Tries cmd.exe first, then powershell, and stops at the first one
                            // that starts; if both fail, nothing is opened and no error is raised.
                            foreach (var exe in new[] { "cmd.exe", "powershell" })
                            {
                                try
                                {
                                    var psi = new ProcessStartInfo
                                    {
                                        FileName = exe,
                                        Arguments = exe == "cmd.exe"
                                            ? $"/c start \"\" \"{url}\""
                                            : $"-c 'Start-Process -FilePath \"{url}\"'",
                                        UseShellExecute = false,
                                        CreateNoWindow = true
                                    };
                                    Process.Start(psi);
                                    break;
                                }
                                catch { }
                            }
                        }
                    }
                }
            }
            else if (OperatingSystem.IsLinux())
            {
                // Without shell execution, a missing xdg-open throws and is wrapped by the outer
                // catch.
                var psi = new ProcessStartInfo
                {
                    FileName = "xdg-open",
                    Arguments = url,
                    UseShellExecute = false
                };
                Process.Start(psi);
            }
            else if (OperatingSystem.IsMacOS())
            {
                var psi = new ProcessStartInfo
                {
                    FileName = "open",
                    Arguments = url,
                    UseShellExecute = false
                };
                Process.Start(psi);
            }

            // All launching above runs synchronously; this await only keeps the method async.
            await Task.CompletedTask;
        }
        catch (Exception ex)
        {
            throw new InvalidOperationException($"Unable to open browser for authentication. Please retry manually: {url}", ex);
        }
    }
    private enum ListenerRequestMethod
    {
        Unknown,
        Post
    }

    /// <summary>
    /// The match is exact and case-sensitive, so only "POST" maps to Post and every other verb maps
    /// to Unknown.
    /// </summary>
    private static ListenerRequestMethod ToListenerRequestMethod(string method)
    {
        switch (method)
        {
            case "POST":
                return ListenerRequestMethod.Post;
            default:
                return ListenerRequestMethod.Unknown;
        }
    }

}
