using System.Net;
using System.Text;

namespace DorvoZa_Identity.Service.Oidc
{
    /// <summary>
    /// Listens on <see cref="OidcConfig.CallBackUrl"/> for the provider's redirect, answers the browser
    /// with a short page and hands the redirect URL to <see cref="SystemBrowser"/>.
    /// </summary>
    public class HttpListenerCallback
    {
        public async Task CreateCallbackListenerAsync()
        {
            using var listener = new HttpListener();
            try
            {
                var callback = new Uri(OidcConfig.CallBackUrl);
                listener.Prefixes.Add(callback.GetLeftPart(UriPartial.Authority) + "/");
                listener.Start();
                while (true)
                {
                    var context = await listener.GetContextAsync();
                    if (context.Request.Url!.AbsolutePath != callback.AbsolutePath)
                    {
                        context.Response.StatusCode = 404;
                        context.Response.Close();
                        continue;
                    }

                    var page = Encoding.UTF8.GetBytes(
                        "<html><body>Sign-in finished. You can close this window and return to the app.</body></html>");
                    context.Response.ContentType = "text/html; charset=utf-8";
                    context.Response.ContentLength64 = page.Length;
                    await context.Response.OutputStream.WriteAsync(page);
                    context.Response.Close();
                    SystemBrowser.CallbackReceived(context.Request.Url.ToString());
                    return;
                }
            }
            catch (Exception ex)
            {
                SystemBrowser.CallbackFailed(ex);
            }
        }
    }
}
