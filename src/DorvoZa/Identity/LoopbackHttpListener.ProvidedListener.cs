/*
 * Waits in the background for a single request on an HttpListener that the caller owns and has
 * already started. It answers with a small page that signals the opener window and asks the user
 * to close the tab, and it yields the request URL. Stop cancels and clears the token source, so a
 * second Stop does nothing, and it never closes the listener.
 */
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using Duende.IdentityModel.OidcClient.Browser;

namespace DorvoZa.Identity
{
    public class LoopbackHttpListener : IDisposable
    {
        HttpListener listener;
        Task<string> receiveTask;
        CancellationTokenSource stop;
        public LoopbackHttpListener(HttpListener listener)
        {
            this.listener = listener;
        }

        public void Dispose()
        {
            this.Stop();
        }

        public void Start()
        {
            this.stop = new CancellationTokenSource();
            this.receiveTask = Task.Run(async () =>
            {
                // The token is not passed to this wait, so after Stop it still lasts until a
                // request arrives or the owner closes the listener.
                var context = await this.listener.GetContextAsync();
                // If Stop ran in the meantime, the task ends cancelled and no page is sent.
                this.stop.Token.ThrowIfCancellationRequested();
                var result = new StreamReader(context.Request.InputStream).ReadToEnd();
                const string html = "<html><head><script type=\"module\">if(window.opener!==null) window.opener.dispatchEvent(new Event(\"message\"));</script>Redirecting... should close itself or <a href=\"javascript:window.close()\">close</a> this tab. If this does not happen automatically <u>please close</u> this tab manually. Thank you!</head></html>";
                var buffer = Encoding.UTF8.GetBytes(html);
                context.Response.ContentLength64 = buffer.Length;
                var responseOutput = context.Response.OutputStream;
                var responseTask = responseOutput.WriteAsync(buffer, 0, buffer.Length).ContinueWith((task) =>
                {
                    responseOutput.Close();
                }, TaskScheduler.Default);
                // The full URL, query string included, becomes the task's result.
                return context.Request.Url!.ToString();
            }, this.stop.Token);

        }

        public void Stop()
        {
            if (this.stop == null) return;

            this.stop.Cancel();
            this.stop = null;
        }
    }
}
