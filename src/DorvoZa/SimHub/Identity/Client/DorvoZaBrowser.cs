using System.Diagnostics;
using System.Net;
using System.Text;
using Duende.IdentityModel.OidcClient.Browser;

namespace DorvoZa.SimHub.Identity.Client;

/// <summary>
/// Opens the sign-in page in the system browser and waits on the loopback redirect address for the
/// browser to come back; the answer is the URL it came back with.
/// </summary>
public class DorvoZaBrowser : IBrowser
{
    /// <summary>The DorvoZa server the sign-in belongs to.</summary>
    public string? ServerUrl { get; set; }

    public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
    {
        using var listener = new HttpListener();
        listener.Prefixes.Add(options.EndUrl.EndsWith('/') ? options.EndUrl : options.EndUrl + "/");
        listener.Start();
        Process.Start(new ProcessStartInfo(options.StartUrl) { UseShellExecute = true });
        HttpListenerContext context;
        try
        {
            context = await listener.GetContextAsync().WaitAsync(options.Timeout, cancellationToken);
        }
        catch (TimeoutException)
        {
            return new BrowserResult { ResultType = BrowserResultType.Timeout, Error = "The browser did not come back in time." };
        }
        catch (OperationCanceledException)
        {
            return new BrowserResult { ResultType = BrowserResultType.UserCancel, Error = "Sign-in canceled." };
        }
        var page = Encoding.UTF8.GetBytes("<html><body>You can close this window and return to SimHub.</body></html>");
        context.Response.ContentType = "text/html; charset=utf-8";
        await context.Response.OutputStream.WriteAsync(page, cancellationToken);
        context.Response.Close();
        return new BrowserResult { ResultType = BrowserResultType.Success, Response = context.Request.Url!.ToString() };
    }
}
