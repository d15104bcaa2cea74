/*
 * Runs a one-shot loopback HTTP listener that catches the browser redirect at the end of an OAuth
 * authorization and hands the full callback URL back to the caller. GetAvailablePort asks the OS
 * for a free loopback port by binding a TcpListener to port 0 and releasing it at once, so its
 * result can be passed to ListenForCallbackAsync. ListenForCallbackAsync answers each request
 * whose path does not match the redirect path with 404 and keeps waiting. The first matching
 * request gets the static HTML page from CompleteResponse, stops the listener and returns its URL.
 * The class keeps no state between calls apart from the logger.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.Extensions.Logging;

namespace DorvoZa.Identity;

/// <summary>
/// 认证回调服务器
/// 用于处理OAuth授权流程中的回调请求
/// </summary>
public class OAuthCallbackServer
{
    /// <summary>
    /// 静态HTML响应内容
    /// 用于向用户显示授权完成页面
    /// </summary>
    private const string ResponseContent = """
                                           <!DOCTYPE html>
                                           <html lang="zh-CN">
                                           <head>
                                             <meta charset="UTF-8" />
                                             <meta name="viewport" content="width=device-width, initial-scale=1.0" />
                                             <title>认证已完成</title>
                                             <style>
                                               body {
                                                 margin: 0;
                                                 min-height: 100vh;
                                                 display: flex;
                                                 align-items: center;
                                                 justify-content: center;
                                                 font-family: "Helvetica Neue", Helvetica, Arial, sans-serif;
                                                 background: #f5f7fa;
                                                 color: #262b36;
                                               }
                                               .card {
                                                 background: #ffffff;
                                                 border-radius: 12px;
                                                 box-shadow: 0 12px 40px rgba(38, 43, 54, 0.12);
                                                 padding: 40px 48px;
                                                 text-align: center;
                                                 max-width: 360px;
                                                 width: calc(100% - 48px);
                                               }
                                               .card h1 {
                                                 margin-top: 16px;
                                                 font-size: 26px;
                                                 font-weight: 600;
                                               }
                                               .card p {
                                                 margin-top: 12px;
                                                 line-height: 1.6;
                                                 font-size: 15px;
                                                 color: #485265;
                                               }
                                               .close-button {
                                                 margin-top: 32px;
                                                 display: inline-flex;
                                                 align-items: center;
                                                 justify-content: center;
                                                 padding: 10px 24px;
                                                 border: none;
                                                 border-radius: 6px;
                                                 background-color: #0060cc;
                                                 color: #ffffff;
                                                 font-size: 15px;
                                                 font-weight: 500;
                                                 cursor: pointer;
                                                 transition: background-color 0.2s ease;
                                               }
                                               .close-button:hover {
                                                 background-color: #004f99;
                                               }
                                             </style>
                                           </head>
                                           <body>
                                             <div class="card">
                                               <h1>认证已完成</h1>
                                               <p>可以关闭此页面并返回应用继续操作。</p>
                                               <button class="close-button" type="button" onclick="window.close()">
                                                 关闭窗口
                                               </button>
                                             </div>
                                           </body>
                                           </html>
                                           """;
    
    /// <summary>
    /// 日志记录器实例
    /// </summary>
    private readonly ILogger<OAuthCallbackServer> _logger;
    
    /// <summary>
    /// 构造函数，初始化日志记录器
    /// </summary>
    /// <param name="logger">日志记录器实例</param>
    public OAuthCallbackServer(ILogger<OAuthCallbackServer> logger)
    {
        _logger = logger;
    }
    
    /// <summary>
    /// 获取一个可用的本地端口用于OAuth回调
    /// </summary>
    /// <returns>返回一个对当前线程可用的本地TCP端口号</returns>
    public int GetAvailablePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        // Stopping releases the port so HttpListener can bind it afterwards; this listener is only
        // used to read the assigned number.
        listener.Stop();
        return port;
    }
    
    /// <summary>
    /// 监听并处理OAuth回调请求
    /// </summary>
    /// <param name="port">监听的端口号</param>
    /// <param name="redirectPath">回调路径，默认为"/callback"</param>
    /// <returns>返回接收到的完整回调URL</returns>
    public async Task<string> ListenForCallbackAsync(int port, string redirectPath = "/callback")
    {
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Prefixes.Add($"http://127.0.0.1:{port}{redirectPath}/");

        listener.Start();

        // Loops until a request hits the redirect path. There is no timeout or cancellation, so
        // the task only completes on a matching request or when GetContextAsync throws.
        while (true)
        {
            var context = await listener.GetContextAsync();
            // AbsolutePath excludes the query string, so '/callback?code=x&state=y' is compared as
            // '/callback'; a missing Url becomes an empty path, which only matches an empty or '/'
            // redirectPath.
            var path = context.Request.Url?.AbsolutePath ?? string.Empty;
            
            _logger.LogDebug("OAuth 回调监听器收到请求，路径: {Path}", path);

            if (!IsExpectedPath(path, redirectPath))
            {
                // Unmatched requests, such as a browser asking for /favicon.ico, are closed with
                // 404 and do not end the wait.
                context.Response.StatusCode = (int)HttpStatusCode.NotFound;
                context.Response.Close();
                _logger.LogWarning("忽略非回调路径请求: {Path}", path);
                continue;
            }

            // The full URL is taken, query included, because the authorization code and state
            // travel in it and the caller needs them.
            var callbackUrl = context.Request.Url?.ToString() ?? string.Empty;
            await CompleteResponse(context.Response);
            // Stopping after the page is written frees the port. The listener is local to this
            // call, so each call returns at most one callback URL.
            listener.Stop();
            
            _logger.LogDebug("OAuth 回调监听器完成处理并返回回调地址");
            return callbackUrl;
        }
    }
    
    /// <summary>
    /// 检查请求路径是否符合预期的回调路径
    /// </summary>
    /// <param name="path">请求的路径</param>
    /// <param name="redirectPath">预期的回调路径</param>
    /// <returns>当路径匹配时返回true，否则返回false</returns>
    private bool IsExpectedPath(string path, string redirectPath)
    {
        // Trailing slashes are trimmed on both sides and case is ignored, so '/Callback/' matches
        // a redirectPath of '/callback'. Because '/' trims to an empty string, an empty
        // redirectPath matches the root path.
        return string.Equals(path.TrimEnd('/'), redirectPath.TrimEnd('/'), StringComparison.OrdinalIgnoreCase);
    }
    
    /// <summary>
    /// 完成HTTP响应，向客户端返回认证完成页面
    /// </summary>
    /// <param name="response">HTTP响应对象</param>
    /// <returns>异步任务</returns>
    private async Task CompleteResponse(HttpListenerResponse response)
    {
        // The page is encoded as UTF-8 to agree with the charset in ContentType and in the page's
        // meta tag.
        var buffer = Encoding.UTF8.GetBytes(ResponseContent);
        response.StatusCode = (int)HttpStatusCode.OK;
        response.ContentType = "text/html; charset=utf-8";
        // The length is the UTF-8 byte count, not the string length, since the Chinese text takes
        // several bytes per character.
        response.ContentLength64 = buffer.LongLength;

        await response.OutputStream.WriteAsync(buffer);
        // Closing only after the write has completed finishes the response, so the browser
        // receives the whole page.
        response.Close();
    }
}
