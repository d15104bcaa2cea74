using Duende.IdentityModel.OidcClient.Browser;
using System;
using System.Diagnostics;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace AuthServer.ClientBootstrap
{
    /// <summary>
    /// Opens the sign-in page in the system browser and takes the provider's redirect on
    /// http://localhost:7891/, the RedirectUri OidcBootstrapper registers.
    /// </summary>
    public class HttpListenerBrowser : IBrowser
    {
        private const string Prefix = "http://localhost:7891/";
        private HttpListener? _listener;

        public void Start()
        {
            if (_listener != null) return;
            _listener = new HttpListener();
            _listener.Prefixes.Add(Prefix);
            _listener.Start();
        }

        public void Stop()
        {
            _listener?.Close();
            _listener = null;
        }

        public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
        {
            // A listener started by the caller (Start) stays up; one started here is stopped here.
            var ownListener = _listener == null;
            Start();
            try
            {
                Process.Start(new ProcessStartInfo(options.StartUrl) { UseShellExecute = true });
                // Nothing comes back when no redirect is asked for (sign-out without a post-logout URI).
                if (string.IsNullOrEmpty(options.EndUrl))
                    return new BrowserResult { ResultType = BrowserResultType.Success };

                var context = await _listener!.GetContextAsync().WaitAsync(options.Timeout, cancellationToken);
                var page = Encoding.UTF8.GetBytes("<html><body>Sign-in finished. You can close this window.</body></html>");
                context.Response.ContentType = "text/html; charset=utf-8";
                context.Response.ContentLength64 = page.Length;
                await context.Response.OutputStream.WriteAsync(page, cancellationToken);
                context.Response.Close();
                return new BrowserResult { ResultType = BrowserResultType.Success, Response = context.Request.Url!.ToString() };
            }
            catch (TimeoutException)
            {
                return new BrowserResult { ResultType = BrowserResultType.Timeout, Error = "No redirect arrived in time." };
            }
            finally
            {
                if (ownListener) Stop();
            }
        }
    }
}
