/*
 * Acts as the login browser for an OpenID Connect client. It starts a listener on a fixed loopback
 * callback address, passes the start URL to OpenBrowser, and then waits for one incoming request.
 * If that request arrives, the full request URL is returned as a successful result. If the wait
 * times out, a Timeout result is returned.
 */
using System.Net;
using System.Text;
using Duende.IdentityModel.OidcClient.Browser;

namespace DorvoZa.Core.Identity;

internal partial class HttpListenerCallbackBrowser : ILoginBrowser
{
    public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
    {
        using var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:43002/callback/");
        // The listener starts before the browser is opened, so a fast redirect cannot arrive while
        // nothing is listening.
        listener.Start();
        OpenBrowser(options.StartUrl);
        HttpListenerContext ctx;
        try
        {
            // Cancellation is not caught here, so the OperationCanceledException propagates to the
            // caller.
            ctx = await listener.GetContextAsync().WaitAsync(options.Timeout, cancellationToken);
        }
        catch (TimeoutException)
        {
            return new BrowserResult { ResultType = BrowserResultType.Timeout, Error = "No redirect arrived in time." };
        }
        var response = ctx.Response;
        await using var outputStream = response.OutputStream;
        response.StatusCode = (int)HttpStatusCode.OK;
        response.ContentType = "text/html; charset=utf-8";
        await outputStream.WriteAsync(Encoding.UTF8.GetBytes("<html><head><script>window.close()</script></head><body>You can close this window</body></html>"));
        await response.OutputStream.FlushAsync();
        return new BrowserResult()
        {
            ResultType = BrowserResultType.Success,
            Response = ctx.Request.Url!.ToString(),
        };
    }
}
