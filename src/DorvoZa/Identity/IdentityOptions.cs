using System.Net;

namespace DorvoZa.Identity;

/// <summary>
/// 本地 OIDC 回环客户端配置（与 DorvoZa 桌面端约定一致）。
/// </summary>
public static class IdentityOptions
{
    /// <summary>
    /// OIDC 公开客户端 ID；未设置环境变量 <c>DORVOZA_AUTH_CLIENT_ID</c> 时使用。
    /// </summary>
    public const string DefaultClientId = "YOUR_CLIENT_ID";

    /// <summary>
    /// 授权码流程请求的 OAuth scope。
    /// </summary>
    public const string Scopes = "openid profile email offline_access";

    /// <summary>
    /// 监听系统浏览器授权回跳的本机回环 HTTP 端口。
    /// </summary>
    public const int LoopbackPort = 8765;

    /// <summary>
    /// 队列消息对话下载使用的 ChatHistory API 路径。
    /// </summary>
    public const string ChatHistoryPath = "/collector/v1/queue-chat-entries/download";
    /// <summary>
    /// 队列下的 ChatHistory 页面 URL 前缀。
    /// </summary>
    public static string ChatHistoryPageUrlPrefix => $"{BaseUrl}{ChatHistoryPath}{DefaultClientId}";

    /// <summary>
    /// Identity Server 令牌签发者（Issuer，与 OIDC 发现文档一致）；环境变量 <c>DORVOZA_AUTH_AUTHORITY</c> 可覆盖。
    /// </summary>
    public static string Authority =>
        Environment.GetEnvironmentVariable("DORVOZA_AUTH_AUTHORITY") is { Length: > 0 } authority ? authority : "https://login.example";

    /// <summary>
    /// 业务 API 与队列 ChatHistory 拼接用的 HTTPS 根地址（与 <see cref="Authority"/> 同源）；环境变量 <c>DORVOZA_AUTH_BASE_URL</c> 可覆盖。
    /// </summary>
    public static string BaseUrl =>
        Environment.GetEnvironmentVariable("DORVOZA_AUTH_BASE_URL") is { Length: > 0 } baseUrl ? baseUrl : "https://login.example";

    /// <summary>回环监听前缀；优先 127.0.0.1，系统拒绝时回退 localhost。</summary>
    public static readonly string[] RedirectUriPrefixes =
    [
        $"http://127.0.0.1:{LoopbackPort}",
        $"http://localhost:{LoopbackPort}",
    ];

    /// <summary>
    /// 按序尝试 <see cref="RedirectUriPrefixes"/> 中的回环地址，返回第一个可成功绑定的 <see cref="HttpListener"/>。
    /// </summary>
    /// <returns>已启动监听的监听器。</returns>
    /// <exception cref="InvalidOperationException">所有候选地址均无法监听时抛出。</exception>
    public static HttpListener CreateListener()
    {
        foreach (var prefix in IdentityOptions.RedirectUriPrefixes)
        {
            var listener = new HttpListener();
            // HttpListener requires every prefix to end with a slash, which is why one is appended
            // here.
            listener.Prefixes.Add($"{prefix}/");
            try
            {
                listener.Start();
                return listener;
            }
            catch (HttpListenerException ex)
            {
                try
                {
                    // The failed listener is closed before the next try, so no half-started
                    // instance keeps a handle to the port.
                    listener.Close();
                }
                catch
                {
                    // ignore
                }

                // Only error codes 5, 183 and 48 move on to the next prefix; any other listener
                // error is rethrown unchanged.
                if (ex.ErrorCode is 5 or 183 or 48)
                    continue;
                throw;
            }
        }

        // This is reached only when every prefix was skipped, so the message speaks of the port
        // being taken.
        throw new InvalidOperationException(
            $"Port {IdentityOptions.LoopbackPort} is already in use. Please close the application of your port {IdentityOptions.LoopbackPort} and restart DorvoZa.");
    }
}
