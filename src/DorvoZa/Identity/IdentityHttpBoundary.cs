using System.Net;
using System.Net.Sockets;

namespace DorvoZa.Identity;

/// <summary>
/// Transport to the identity provider: requests go only to the issuer's origin, redirects and
/// cookies are off, a response body over the limit is refused. The hooks see each request before
/// it leaves, a failed or transient failure of it, and each response.
/// </summary>
internal sealed class IdentityHttpBoundary(string issuer, int limit, HttpMessageHandler? inner = null,
    IdentityJourney? observation = null,
    Action<HttpRequestMessage, CancellationToken>? request = null,
    Action<HttpRequestMessage>? failed = null,
    Action<HttpRequestMessage>? transient = null,
    Action<HttpRequestMessage, HttpResponseMessage>? response = null)
    : DelegatingHandler(inner ?? new SocketsHttpHandler { AllowAutoRedirect = false, UseCookies = false })
{
    private readonly string origin = new Uri(issuer).GetLeftPart(UriPartial.Authority);

    /// <summary>A connection that could not be made or broke off, as opposed to an answer.</summary>
    internal static bool IsTransientNetwork(Exception error) => error switch
    {
        HttpRequestException { HttpRequestError: HttpRequestError.ConnectionError or HttpRequestError.NameResolutionError
            or HttpRequestError.ResponseEnded or HttpRequestError.ProxyTunnelError } => true,
        HttpRequestException { InnerException: SocketException or IOException } => true,
        SocketException or IOException => true,
        _ => false,
    };

    /// <summary>A deadline that ran out, not the caller's own cancellation.</summary>
    internal static bool IsTimeout(Exception error, CancellationToken caller) =>
        !caller.IsCancellationRequested
        && error is TimeoutException or OperationCanceledException;

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage message, CancellationToken cancel)
    {
        if (message.RequestUri is not { IsAbsoluteUri: true } uri
            || !StringComparer.Ordinal.Equals(uri.GetLeftPart(UriPartial.Authority), origin))
            throw new InvalidDataException("request outside the identity provider's origin");
        request?.Invoke(message, cancel);
        HttpResponseMessage? answer = null;
        try
        {
            answer = await base.SendAsync(message, cancel).ConfigureAwait(false);
            if (answer.Content.Headers.ContentLength > limit) throw new InvalidDataException("provider response too large");
            // The body is read here under the limit, so no caller reads an unbounded stream.
            await answer.Content.LoadIntoBufferAsync(limit, cancel).ConfigureAwait(false);
            if (observation is not null) await observation.Receive(answer, cancel).ConfigureAwait(false);
            response?.Invoke(message, answer);
            return answer;
        }
        catch (Exception error)
        {
            answer?.Dispose();
            if (IsTransientNetwork(error) || IsTimeout(error, cancel)) transient?.Invoke(message);
            else failed?.Invoke(message);
            throw;
        }
    }
}

/// <summary>
/// Transport to the signed authority's origin: only that origin, no redirects or cookies; a
/// read-only boundary sends GET and HEAD only. A live asset attempt budget admits one attempt.
/// </summary>
internal sealed class OriginHttpBoundary(string origin, bool readOnly = false,
    Action<HttpRequestMessage>? request = null,
    Action<HttpRequestMessage, HttpResponseMessage>? response = null)
    : DelegatingHandler(new SocketsHttpHandler { AllowAutoRedirect = false, UseCookies = false })
{
    private readonly string origin = new Uri(origin).GetLeftPart(UriPartial.Authority);

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage message, CancellationToken cancel)
    {
        if (message.RequestUri is not { IsAbsoluteUri: true } uri
            || !StringComparer.Ordinal.Equals(uri.GetLeftPart(UriPartial.Authority), origin)
            || readOnly && message.Method != HttpMethod.Get && message.Method != HttpMethod.Head)
            throw new InvalidDataException("request outside the authority's origin");
        AssetHttpAttemptBudget.Current?.Consume();
        request?.Invoke(message);
        var answer = await base.SendAsync(message, cancel).ConfigureAwait(false);
        response?.Invoke(message, answer);
        return answer;
    }
}
