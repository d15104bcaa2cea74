/*
 * Runs a browser sign-in: it opens the start page in the system browser, catches the single
 * redirect on a loopback HTTP listener, answers it with a short page and returns the redirect URL
 * to the OIDC client. The port sits in a static field, so GetCallBack gives the address of the
 * latest call.
 */
using Duende.IdentityModel.OidcClient.Browser;
using Gardedor.CS.Machine.Telemetry.Logger;

namespace Gardedor.CS.Machine.Integrations.Identity;

public class DefaultBrowser:IBrowser
{
    private static int? callbackPort = null;

    public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = new CancellationToken())
        
    {
        // 在设置的回调地址上监听，认证服务器只会重定向到那里
        callbackPort = new Uri(options.EndUrl).Port;
        using var listener = new System.Net.HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{callbackPort}/callback/");
        Log.Server.Verbose("Listening on http://127.0.0.1:{0}",callbackPort);
        listener.Start();

        // 浏览器打开认证地址
        OpenBrowser(options.StartUrl);

        // 等待回调
        var context = await listener.GetContextAsync().WaitAsync(options.Timeout, cancellationToken);

        var response = context.Response;
        string responseString = "<html><body>Authentication complete. You can close this window.</body></html>";
        var buffer = System.Text.Encoding.UTF8.GetBytes(responseString);

        response.ContentLength64 = buffer.Length;
        await response.OutputStream.WriteAsync(buffer);
        await response.OutputStream.FlushAsync();
        
        response.Close();
        // 返回浏览器响应
        return new BrowserResult
        {
            ResultType = BrowserResultType.Success,
            Response = $"http://127.0.0.1:{callbackPort}/callback{context.Request.Url!.Query}"
        };
    }

    private void OpenBrowser(string url)
    {
        var psi = new System.Diagnostics.ProcessStartInfo
        {
            FileName = url,
            UseShellExecute = true
        };
        System.Diagnostics.Process.Start(psi);
    }

    public static string GetCallBack()
    {
        // Before any InvokeAsync call has set the port, the port part of this address is empty.
        return $"http://127.0.0.1:{callbackPort}/callback";
    }
}
