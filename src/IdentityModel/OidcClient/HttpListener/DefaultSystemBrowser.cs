using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Duende.IdentityModel.OidcClient.Browser;

namespace IdentityModel.OidcClient.HttpListener;

/// <summary>
/// OIDC 浏览器回调监听器 — 监听 http://127.0.0.1:{Port}/sso 接收回调数据。
/// </summary>
public class DefaultSystemBrowser : IBrowser
{
    private readonly int _port;
    
    /// <summary>
    /// 创建监听器。
    /// </summary>
    /// <param name="port">监听端口，默认 45000。</param>
    public DefaultSystemBrowser(int port = 45000)
    {
        _port = port;
    }

    public static event Action<BrowserResult>? BrowserStarted;
    /// <summary>
    /// Static, so subscribers receive the start URL from every instance.
    /// </summary>
    public static event Action<string>? AuthorizeUrlGenerated;
    public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
    {
        AuthorizeUrlGenerated?.Invoke(options.StartUrl);
        using var listener = new System.Net.HttpListener();
        // HttpListener prefixes must end in '/'; this one matches /sso and the paths below it.
        listener.Prefixes.Add($"http://127.0.0.1:{_port}/sso/");
        // The listener starts before the browser opens, so an early callback still finds it
        // listening.
        listener.Start();
        Console.WriteLine("Starting HTTP listener on port " + _port);

        // UseShellExecute is what lets a URL open in the default browser rather than being run as
        // a file.
        Process.Start(new ProcessStartInfo()
        {
            FileName = options.StartUrl,
            UseShellExecute = true
        });

        Console.WriteLine("Browser Started");
        // Only the first incoming request is handled; on cancellation WaitAsync throws and the
        // listener is disposed.
        var context = await listener.GetContextAsync().WaitAsync(cancellationToken);

        string response;
        // With response_mode form_post the parameters arrive as a form body; a GET callback
        // carries them in the query, including its leading '?'.
        if (context.Request.HttpMethod == "POST" && context.Request.HasEntityBody)
        {
            using var reader = new StreamReader(context.Request.InputStream, context.Request.ContentEncoding);
            response = await reader.ReadToEndAsync(cancellationToken);
        }
        else
        {
            response = context.Request.Url?.Query ?? string.Empty;
        }

        var page = Encoding.UTF8.GetBytes("<html><body>登录完成，请返回应用程序。</body></html>");
        context.Response.ContentType = "text/html; charset=utf-8";
        // The length comes from the UTF-8 byte count, which for the Chinese text exceeds its
        // character count.
        context.Response.ContentLength64 = page.Length;
        await context.Response.OutputStream.WriteAsync(page, cancellationToken);
        context.Response.Close();
        listener.Stop();

        return new BrowserResult
        {
            ResultType = BrowserResultType.Success,
            Response = response
        };
    }
}
