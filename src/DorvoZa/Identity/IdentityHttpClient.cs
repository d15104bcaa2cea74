/*
 * Attaches a bearer token, fetched from the supplied async delegate, to outgoing requests, either
 * in the overridden SendAsync or in a private delegating handler. The override fetches the token,
 * sets the header and marks the request with the Applied option so the handler does not fetch it
 * again. Requests that reach the handler unmarked get their token there.
 */
namespace DorvoZa.Identity;

/// <summary>
/// 在构造时注入 Bearer Token 异步回调，对 Identity 站发起 HTTP 请求时自动附带。
/// </summary>
/// <param name="tokenProviderAsync">异步返回当前可用的 Access Token；返回 null 则发送匿名请求。</param>
public class IdentityHttpClient(Func<Task<string?>> tokenProviderAsync) : HttpClient(new BearerHandler(tokenProviderAsync))
{
    private readonly Func<Task<string?>>? _tokenProviderAsync = tokenProviderAsync;

    /// <summary>
    /// 发送前若配置了委托，则先写入 <c>Authorization: Bearer</c>，再交给基类实际发送。
    /// </summary>
    public override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        var token = _tokenProviderAsync is null
            ? null
            : await _tokenProviderAsync();

        return await SendWithAuthorizationAsync(request, token, cancellationToken);
    }

    private async Task<HttpResponseMessage> SendWithAuthorizationAsync(
        HttpRequestMessage request,
        string? token,
        CancellationToken cancellationToken)
    {
        // A null, empty or whitespace token leaves the request without an Authorization header.
        if (!string.IsNullOrWhiteSpace(token))
        {
            request.Headers.Authorization = new(
                "Bearer",
                token);
        }

        // The flag is set even when no header was added, so the handler never asks the delegate a
        // second time for this request.
        request.Options.Set(BearerHandler.Applied, true);
        return await base.SendAsync(request, cancellationToken);
    }

    private sealed class BearerHandler(Func<Task<string?>> tokenProviderAsync) : DelegatingHandler(new HttpClientHandler())
    {
        internal static readonly HttpRequestOptionsKey<bool> Applied = new("IdentityHttpClient.BearerApplied");

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if (!request.Options.TryGetValue(Applied, out var applied) || !applied)
            {
                var token = await tokenProviderAsync();
                if (!string.IsNullOrWhiteSpace(token))
                {
                    request.Headers.Authorization = new("Bearer", token);
                }
            }

            return await base.SendAsync(request, cancellationToken);
        }
    }
}
