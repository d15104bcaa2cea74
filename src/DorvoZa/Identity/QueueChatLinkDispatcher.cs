using System.Net.Http.Json;

namespace DorvoZa.Identity;

/// <summary>
/// 将队列消息的「对话」按钮请求提交到 DorvoZa Identity Server，由服务端下载并处理 ChatHistory。
/// </summary>
public static class QueueChatLinkDispatcher
{
    /// <summary>
    /// POST 到 <see cref="IdentityOptions.ChatHistoryPath"/>，提交参与者与队列标题并带上用户 Bearer。
    /// </summary>
    /// <param name="http">已配置 Access Token 委托的 HTTP 客户端，通常为 <see cref="IdentityHttpClient"/>。</param>
    /// <param name="participant">ChatHistory 参与者标识（与原先页面 URL 参数一致）。</param>
    /// <param name="queueTitle">队列标题（用于服务端关联订阅者/读回复）。</param>
    /// <returns>HTTP 响应；网络异常时由异常向上传播。</returns>
    public static Task<HttpResponseMessage> DispatchAsync(HttpClient http, string participant, string queueTitle)
    {
        var payload = new
        {
            participant,
            queueTitle,
        };

        // The payload uses Web JSON defaults, so the server receives the fields as participant and
        // queueTitle in camelCase.
        return http.PostAsJsonAsync($"{IdentityOptions.BaseUrl}{IdentityOptions.ChatHistoryPath}", payload, JsonSerialization.Options);
    }
}
