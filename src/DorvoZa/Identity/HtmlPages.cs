/*
 * Renders the page a browser sees after the loopback redirect and sends it over an HttpListener
 * response. BuildCallback picks the icon, colour, title and text from the success flag and fills
 * them into one inline-styled HTML document. Write calls it, encodes the result and completes the
 * response.
 */
using System.Net;

namespace DorvoZa.Identity;

/// <summary>
/// 系统浏览器授权回跳页（与 DorvoZa 桌面端 oauth-web-login 一致）。
/// </summary>
public static class HtmlPages
{
    /// <summary>
    /// 登录/授权成功或失败后返回给浏览器的静态 HTML 正文。
    /// </summary>
    /// <param name="success">是否表示授权已完成。</param>
    /// <param name="message">失败时展示的说明文案。</param>
    /// <returns>完整 HTML 字符串。</returns>
    public static string BuildCallback(bool success, string? message = null)
    {
        var icon = success ? "✓" : "✗";
        var iconClr = success ? "#217349" : "#c42b1c";
        var title = success ? "授权成功" : "授权失败";
        var desc = success
            ? "可以关闭此窗口，返回 DorvoZa 继续使用。"
            : "请返回 DorvoZa 重试。";
        // Only the failure page shows a message. A null message falls back to the default text,
        // and HTML-encoding keeps characters such as < or & in it from becoming markup.
        var safeMessage = success ? "" : System.Net.WebUtility.HtmlEncode(message ?? "授权未完成");

        // The $$ raw string treats single braces as literal CSS, so only the doubled braces are
        // interpolated.
        return $$"""
                <!DOCTYPE html>
                <html lang="zh-CN">
                <head>
                <meta charset="utf-8">
                <title>DorvoZa — {{title}}</title>
                <style>
                  body { margin:0; min-height:100vh; display:flex; align-items:center; justify-content:center;
                         background:#f5f5f5; font-family:system-ui,sans-serif; }
                  .card { background:#fff; padding:48px 56px; border-radius:8px;
                          box-shadow:0 2px 16px rgba(0,0,0,.08); text-align:center; }
                  .icon { font-size:64px; color:{{iconClr}}; }
                  h1 { margin:16px 0 8px; font-size:20px; color:#333; }
                  p { margin:0; color:#666; font-size:14px; }
                </style>
                </head>
                <body>
                <div class="card">
                  <div class="icon">{{icon}}</div>
                  <h1>{{title}}</h1>
                  <p>{{desc}}{{(success ? "" : "<br>" + safeMessage)}}</p>
                </div>
                </body>
                </html>
                """;
    }

    /// <summary>
    /// 向 HTTP 监听上下文写出授权回跳 HTML。
    /// </summary>
    /// <param name="context">当前 <see cref="HttpListenerContext"/>。</param>
    /// <param name="success">是否成功页。</param>
    /// <param name="message">失败说明。</param>
    public static void Write(HttpListenerContext context, bool success, string? message = null)
    {
        var html = BuildCallback(success, message);
        var buffer = System.Text.Encoding.UTF8.GetBytes(html);
        var response = context.Response;
        response.StatusCode = success ? 200 : 400;
        response.ContentType = "text/html; charset=utf-8";
        // The length is the byte count, not the character count: the four-character title 授权成功
        // takes twelve bytes in UTF-8.
        response.ContentLength64 = buffer.Length;
        response.OutputStream.Write(buffer, 0, buffer.Length);
        response.OutputStream.Flush();
        // Closing ends the response, so the context cannot be written to again after this call.
        response.Close();
    }
}
