/*
 * Implements the OidcClient browser contract. It opens the start URL with the system's default
 * handler, then waits for one HTTP request on the given port and hands that request's full URL
 * back as the authorization response. It listens on every host name, not just a loopback address.
 */
using Duende.IdentityModel.OidcClient.Browser;
using System.Diagnostics;
using System.Net;

namespace DorvoZa.Identity;

// modified from
// https://github.com/IdentityModel/Duende.IdentityModel.OidcClient.Browser/blob/main/src/Browser/SystemBrowser.cs
// without loop back address
public class NetworkBrowser(int port) : IBrowser
{
    public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
    {
        using var listener = new HttpListener();
        // The wildcard host accepts requests for any host name on this port.
        listener.Prefixes.Add($"http://*:{port}/");
        listener.Start();

        OpenBrowser(options.StartUrl);

        // Only the first incoming request is taken as the callback, whatever its path.
        var context = await listener.GetContextAsync();

        using var writer = new StreamWriter(context.Response.OutputStream);
        await writer.WriteAsync("<h1>You can now return to the application</h1>");
        await writer.FlushAsync();

        context.Response.Close();

        // The full URL, query included, is returned for OidcClient to parse.
        return new BrowserResult { ResultType = BrowserResultType.Success, Response = context.Request.Url!.ToString() };
    }

    /// <summary>
    /// 该方法原本存在于 <see cref="SystemBrowser"/> 类中，以便于调用方拿到 result 之后关闭浏览器窗口。
    /// 由于这类实现与 OS 的耦合度较大，应该将其放到调用层实现，以避免该 package 分裂成太多 platform packages.
    /// 目前的配置文件提供了开启浏览器的环节，因此此处简要实现，方便调试。
    /// </summary>
    /// <param name="url"></param>
    private static void OpenBrowser(string url)
    {
        try
        {
            Process.Start(url);
        }
        catch
        {
            // With UseShellExecute, the OS opens the URL in its default browser.
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
    }
}
