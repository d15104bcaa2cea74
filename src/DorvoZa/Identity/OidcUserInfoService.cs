/*
 * Calls the OIDC UserInfo endpoint with a Bearer access token and can pull a username string out
 * of the returned JSON. GetUserInfoJsonAsync throws only for blank arguments; HTTP failures and
 * exceptions are logged and turned into null. TryGetUsernameAsync builds on it and returns null
 * whenever the body is missing or not JSON, or lacks a non-blank string username.
 */
using System.Text.Json;
using Microsoft.Extensions.Logging;

namespace DorvoZa.Identity;

/// <summary>
/// OIDC UserInfo 服务
/// 主要用于在上游返回 user_id 时，补充拿到稳定的 username 等字段
/// </summary>
public class OidcUserInfoService(ILogger<OidcUserInfoService> logger)
{
    /// <summary>
    /// 获取 UserInfo 响应并返回原始 JSON 字符串
    /// </summary>
    /// <param name="userInfoEndpoint">UserInfo 端点</param>
    /// <param name="accessToken">访问令牌（Bearer）</param>
    /// <returns>UserInfo JSON 原文（失败返回 null）</returns>
    public async Task<string?> GetUserInfoJsonAsync(string userInfoEndpoint, string accessToken)
    {
        if (string.IsNullOrWhiteSpace(userInfoEndpoint))
        {
            throw new ArgumentException("userInfoEndpoint is required.", nameof(userInfoEndpoint));
        }

        if (string.IsNullOrWhiteSpace(accessToken))
        {
            throw new ArgumentException("accessToken is required.", nameof(accessToken));
        }

        // Everything after argument validation is caught, so network failures reach callers as
        // null rather than as exceptions.
        try
        {
            using var httpClient = new HttpClient(new HttpClientHandler
            {
                UseProxy = false,
                Proxy = null,
            });

            // The token is set as a default header on a client created for this call only, so it
            // does not carry over to other requests.
            httpClient.DefaultRequestHeaders.Authorization =
                new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", accessToken);

            using var req = new HttpRequestMessage(HttpMethod.Get, userInfoEndpoint);
            req.Headers.Accept.TryParseAdd("application/json");

            var resp = await httpClient.SendAsync(req);
            var body = await resp.Content.ReadAsStringAsync();

            if (!resp.IsSuccessStatusCode)
            {
                // Only the first 512 characters of the body are logged, e.g. a 2000-character
                // error page is cut to 512.
                logger.LogWarning(
                    "UserInfo 请求失败: status={StatusCode}, body={BodyPreview}",
                    (int)resp.StatusCode,
                    body.Length > 512 ? body[..512] : body);
                return null;
            }

            return body;
        }
        catch (Exception ex)
        {
            logger.LogWarning(ex, "UserInfo 请求异常");
            return null;
        }
    }

    /// <summary>
    /// 获取 UserInfo 响应并尝试解析 username 字段
    /// </summary>
    public async Task<string?> TryGetUsernameAsync(string userInfoEndpoint, string accessToken)
    {
        var json = await GetUserInfoJsonAsync(userInfoEndpoint, accessToken);
        if (string.IsNullOrWhiteSpace(json))
        {
            return null;
        }

        try
        {
            using var doc = JsonDocument.Parse(json);
            // Only a top-level username is read. TryGetProperty throws when the root is not an
            // object, such as a JSON array, and the catch below turns that into null.
            if (!doc.RootElement.TryGetProperty("username", out var usernameEl))
            {
                return null;
            }

            if (usernameEl.ValueKind != JsonValueKind.String)
            {
                return null;
            }

            var username = usernameEl.GetString();
            // A whitespace-only username is treated the same as an absent one.
            return string.IsNullOrWhiteSpace(username) ? null : username;
        }
        catch (Exception ex)
        {
            logger.LogWarning(ex, "解析 UserInfo.username 失败");
            return null;
        }
    }
}
