/*
 * Sends an HTTP request described by a plain request object and returns the status, the body as
 * text and as bytes, the final URL and the headers. SystemIdentityTransport takes a shared client
 * for the request's redirect setting, applies a timeout linked to the caller's token, maps the
 * request's headers and body onto the message, and copies the response into an
 * IdentityTransportResponse.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Http.Headers;

namespace DorvoZa.Services;

public interface IIdentityTransport
{
    ValueTask<IdentityTransportResponse> SendAsync(IdentityTransportRequest request, CancellationToken ct);
}

public sealed class IdentityTransportRequest(string method, string url)
{
    public bool FollowRedirects { get; set; } = true;
    public bool DisableCache { get; set; }
    public int TimeoutMs { get; set; } = 15000;
    public Dictionary<string, string?> Headers { get; } = new(StringComparer.OrdinalIgnoreCase);
    public string? Body { get; set; }

    public string Method { get; } = method;

    public string Url { get; } = url;
}

public sealed class IdentityTransportResponse(HttpStatusCode statusCode, string content)
{
    public byte[]? BodyBytes { get; set; }
    public string? FinalUrl { get; set; }
    public Dictionary<string, IReadOnlyList<string>> Headers { get; } = new(StringComparer.OrdinalIgnoreCase);

    public HttpStatusCode StatusCode { get; } = statusCode;

    public string Content { get; } = content;
}

public sealed class SystemIdentityTransport : IIdentityTransport
{
    /// <summary>
    /// Keyed by FollowRedirects, so there is one client for following redirects and one for not
    /// following them, reused across calls.
    /// </summary>
    private static readonly ConcurrentDictionary<bool, HttpClient> ClientCache = [];

    public async ValueTask<IdentityTransportResponse> SendAsync(IdentityTransportRequest request, CancellationToken ct)
    {
        var client = GetClient(request.FollowRedirects);
        using var timeout = CancellationTokenSource.CreateLinkedTokenSource(ct);
        // A TimeoutMs of zero or less sets no per-request limit, leaving only the caller's token
        // and the client's 180-second timeout.
        if (request.TimeoutMs > 0) timeout.CancelAfter(request.TimeoutMs);
        using var message = new HttpRequestMessage(new(request.Method), request.Url);
        
        if (request.DisableCache) message.Headers.CacheControl = new() { NoCache = true, NoStore = true };
        
        foreach (var header in request.Headers)
        {
            // A Content-Type entry creates the body with that media type, and charset is forced to
            // utf-8. A null value falls back to text/plain, and a null Body becomes an empty body.
            if (header.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)
                && message.Content == null)
            {
                var mediaType = MediaTypeHeaderValue.Parse(header.Value ?? "text/plain");
                mediaType.CharSet = "utf-8"; // the body is sent as UTF-8
                message.Content = new StringContent(request.Body ?? "", mediaType);
                continue;
            }

            // Other names listed in ContentHeaders are skipped rather than added to the request
            // headers.
            if (IdentityTransportRequestHeaders.ContentHeaders.Contains(header.Key)) continue;

            message.Headers.TryAddWithoutValidation(header.Key, header.Value);
        }

        // Without a Content-Type entry, a non-blank body goes as text/plain, and a whitespace-only
        // body is not sent.
        if (!string.IsNullOrWhiteSpace(request.Body)
            && message.Content == null)
            message.Content = new StringContent(request.Body, null, "text/plain");

        using var response = await client.SendAsync(message, timeout.Token);
        var responseText = await response.Content.ReadAsStringAsync(timeout.Token);
        // After redirects, the handler updates RequestMessage.RequestUri to the last URL
        // requested. The Location header and then the original URL are fallbacks.
        var result = new IdentityTransportResponse(response.StatusCode, responseText)
        {
            BodyBytes = await response.Content.ReadAsByteArrayAsync(timeout.Token),
            FinalUrl = response.RequestMessage?.RequestUri?.ToString()
                    ?? response.Headers.Location?.ToString()
                    ?? request.Url
        };

        // Content headers are written after response headers, so a name found in both keeps the
        // content header's values.
        foreach (var header in response.Headers.Concat(response.Content.Headers))
            result.Headers[header.Key] = header.Value.ToList();

        return result;
    }

    private static HttpClient GetClient(bool followRedirects)
        => ClientCache.GetOrAdd(followRedirects, key => new(new HttpClientHandler
                                                                {
                                                                    AllowAutoRedirect = key,
                                                                    UseCookies = false,
                                                                    AutomaticDecompression = DecompressionMethods.All
                                                                })
                                                            {
                                                                // This client timeout caps every request, even if
                                                                // TimeoutMs asks for longer.
                                                                Timeout = TimeSpan.FromSeconds(180)
                                                            });
}
