/*
 * Fetches one of two fixed-size assets over HTTP/1.1 from a URL tied to a known object key, and
 * rejects anything but an exact, unencoded response of the expected length. Fetch validates asset,
 * host and URL first, then sends through AssetHttpBoundary, which pins the origin, forces a
 * single-use uncompressed connection and rejects repeated singleton headers.
 * AssetCiphertextBoundary is a stricter handler for the same URLs: it also checks credentials,
 * Accept and media type, and replaces the body with exactly the declared bytes.
 * AssetHttpAttemptBudget lets the calls under one scope share a limit of one transport attempt
 * through an AsyncLocal.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Security.Authentication;

namespace DorvoZa.Identity;

internal static class AssetCiphertext
{
    internal const ushort Command = 10, Reply = 111; internal const int ReplyLimit = 620;
    /// <summary>
    /// Only the two listed asset names have a size; any other name throws before a URL is built, so
    /// Fetch never connects for an unknown asset.
    /// </summary>
    internal static int Length(string asset) => asset switch { "tuner-core-profile" => 548, "voice-dorvoza-runtime-profile" => 56, _ => throw new InvalidDataException() };
    internal static Uri Url(string host, string objectKey, string url)
    {
        string expected = objectKey switch
        {
            "tuner-core-download/control-inner" => "https://assets.example/tuner-core-download/control-inner",
            "product-assistant-profile-snapshot/control-inner" => "https://voice.example/voice-assistant-snapshot/control-inner",
            _ => throw new InvalidDataException("unknown fixed asset object key")
        }; if (host != expected || url != expected) throw new InvalidDataException("asset host and URL do not match its verified object key"); return new Uri(expected, UriKind.Absolute);
    }
    internal static async Task<byte[]> Fetch(string asset, string host, string objectKey, string url, CancellationToken cancel, HttpMessageHandler? testTransport = null, OrdinaryCommandObservation? observation = null)
    {
        // Both checks run before any handler or connection is created.
        int length = Length(asset);
        Uri expected = Url(host, objectKey, url);
        using HttpClient client = new(new AssetHttpBoundary(expected.GetLeftPart(UriPartial.Authority), testTransport ?? AssetHttpBoundary.CreateTransport(), AssetHttpBoundary.SingleResponseConnection, static (_, response) => AssetHttpBoundary.Headers(response.Headers, response.Content.Headers)), disposeHandler: true)
        {
            // The buffer limit equals the asset size, so a body larger than 548 or 56 bytes fails
            // while it is being buffered, before the length checks below.
            Timeout = TimeSpan.FromSeconds(300),
            MaxResponseContentBufferSize = length,
        };
        using HttpRequestMessage request = new(HttpMethod.Get, expected);
        // HTTP/1.1 is requested exactly; the transport's stream filter also rejects any connection
        // that negotiates another version.
        request.Version = HttpVersion.Version11;
        request.VersionPolicy = HttpVersionPolicy.RequestVersionExact;
        request.Headers.UserAgent.ParseAdd("DorvoZa/2.0");
        request.Headers.Host = expected.Authority;
        using HttpResponseMessage response = await client.SendAsync(request, HttpCompletionOption.ResponseContentRead, cancel).ConfigureAwait(false);
        // The boundary handler also lets 403 through, so only this check rejects it for Fetch.
        if (response.StatusCode != HttpStatusCode.OK)
            throw new InvalidDataException("fixed asset transport was not exact");
        observation?.Phase((byte)AssetResponsePhase.HttpAccepted);
        // Content-Length must be declared and equal the asset size; a missing header gives null
        // and fails here.
        if (!AssetHttpBoundary.Unencoded(response.Content.Headers) || response.Content.Headers.ContentLength != length)
            throw new InvalidDataException("fixed asset transport was not exact");
        byte[] bytes = await response.Content.ReadAsByteArrayAsync(cancel).ConfigureAwait(false);
        // Checked again against the bytes actually read, so a body that disagrees with its
        // Content-Length still fails.
        if (bytes.Length != length)
            throw new InvalidDataException("fixed asset transport was not exact");
        return bytes;
    }
}

/// <summary>
/// A single budget allows exactly one attempt; a second Consume call throws. An active budget is
/// the current one for the calls made under it until it is disposed.
/// </summary>
internal sealed class AssetHttpAttemptBudget : IDisposable { internal static readonly HttpRequestOptionsKey<AssetHttpAttemptBudget> Key = new("DorvoZa.P4.AttemptBudget"); private static readonly AsyncLocal<AssetHttpAttemptBudget?> current = new(); private readonly AssetHttpAttemptBudget? previous; private readonly bool active; private int attempts;
    /// <summary>
    /// An inactive budget never becomes current. An active one remembers the budget it replaces so
    /// Dispose can restore it; the AsyncLocal value flows into async work started after
    /// construction.
    /// </summary>
    internal AssetHttpAttemptBudget(bool active = true) { this.active = active; if (active) { previous = current.Value; current.Value = this; } }
    internal static AssetHttpAttemptBudget? Current => current.Value;
    /// <summary>
    /// Interlocked makes the count exact across threads: the first call yields 1 and passes, and
    /// every later call throws.
    /// </summary>
    internal void Consume() { if (Interlocked.Increment(ref attempts) != 1) throw new InvalidDataException("fixed asset exceeded its transport attempt budget"); }
    /// <summary>
    /// Restores the previous budget only while this one is still current, so disposing out of order
    /// leaves a newer budget in place.
    /// </summary>
    public void Dispose() { if (active && current.Value == this) current.Value = previous; } }
internal sealed class AssetHttpBoundary(string origin, HttpMessageHandler? inner = null, Action<HttpRequestMessage>? beforeSend = null, Action<HttpRequestMessage, HttpResponseMessage>? observeResponse = null) : DelegatingHandler(inner ?? CreateTransport())
{
    private readonly string origin = origin;
    private readonly Action<HttpRequestMessage>? beforeSend = beforeSend;
    private readonly Action<HttpRequestMessage, HttpResponseMessage>? observeResponse = observeResponse;

    /// <summary>
    /// Builds the raw transport used whenever no inner handler is given: no redirects,
    /// decompression or cookies, and response headers capped at 32 KB (the property counts
    /// kilobytes).
    /// </summary>
    internal static SocketsHttpHandler CreateTransport()
        => new()
        {
            AllowAutoRedirect = false,
            AutomaticDecompression = DecompressionMethods.None,
            UseCookies = false,
            MaxResponseHeadersLength = 32,

            // Retries must verify DNS and handshake policy anew instead of
            // depending on platform connection-age behavior.
            PooledConnectionLifetime = TimeSpan.Zero,
            PooledConnectionIdleTimeout = TimeSpan.Zero,

            PlaintextStreamFilter = static (context, _) =>
            {
                // Runs once per new connection, after protocol negotiation, so a connection that
                // is not HTTP/1.1 fails before any response is parsed.
                if (context.NegotiatedHttpVersion != HttpVersion.Version11)
                    throw new InvalidDataException();
                return ValueTask.FromResult<Stream>(new AssetHttpHeaderBudgetStream(context.PlaintextStream));
            },
        };

    /// <summary>
    /// Looks at response and content headers; any name in Singleton with more than one value
    /// throws. For example, two Date values fail, while two values of a header outside the set
    /// pass.
    /// </summary>
    internal static void Headers(HttpHeaders headers, HttpHeaders content)
    {
        foreach (HttpHeaders collection in new[] { headers, content })
            foreach (KeyValuePair<string, IEnumerable<string>> header in collection)
                if (Singleton.Contains(header.Key) && header.Value.Count() > 1) throw new InvalidDataException("ambiguous fixed-origin metadata");
    }
    /// <summary>
    /// Connection: close, together with a zero pooled lifetime, means each request gets a fresh
    /// connection.
    /// </summary>
    internal static void SingleResponseConnection(HttpRequestMessage request)
    {
        // The request has no entity to send. Do not advertise compression,
        // even with a zero quality value, or use Upgrade as a fallback.
        request.Version = HttpVersion.Version11;
        request.VersionPolicy = HttpVersionPolicy.RequestVersionExact;
        request.Headers.ConnectionClose = true;
        // Clearing first drops any encodings the caller added, leaving "identity" as the only
        // accepted encoding.
        request.Headers.AcceptEncoding.Clear();
        request.Headers.AcceptEncoding.Add(new StringWithQualityHeaderValue("identity"));
    }
    /// <summary>
    /// Passes with no Content-Encoding, or exactly one value equal to "identity" in any case;
    /// "gzip", or "identity" listed twice, fails.
    /// </summary>
    internal static bool Unencoded(HttpContentHeaders headers) => headers.ContentEncoding.Count == 0 || (headers.ContentEncoding.Count == 1 && headers.ContentEncoding.Single().Equals("identity", StringComparison.OrdinalIgnoreCase));
    private static void Observe(HttpRequestMessage request, AssetResponsePhase phase)
    {
        // Reports a phase only when the caller attached an observation to the request options;
        // otherwise nothing is recorded.
        if (request.Options.TryGetValue(OrdinaryCommandObservation.Key, out OrdinaryCommandObservation? observation)) observation.Phase((byte)phase);
    }
    internal static readonly HashSet<string> Singleton = new(StringComparer.OrdinalIgnoreCase) { "Authorization", "DPoP", "DPoP-Nonce", "Content-Type", "Content-Length", "Transfer-Encoding", "Content-Encoding", "Cache-Control", "Retry-After", "Date", "WWW-Authenticate", "Host", "Connection", "Trailer", "Content-Range" };

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancel)
    {
        HttpResponseMessage? response = null;
        try
        {
            // The request is normalized before the origin check, so any caller-set version or
            // encoding is overwritten.
            SingleResponseConnection(request);
            // Origin is scheme plus authority, compared ordinally, so a different port or scheme
            // on the same host fails.
            if (request.RequestUri is not { IsAbsoluteUri: true } uri || !StringComparer.Ordinal.Equals(uri.GetLeftPart(UriPartial.Authority), origin))
                throw new InvalidDataException("unexpected fixed-origin transport");
            beforeSend?.Invoke(request);
            response = await base.SendAsync(request, cancel).ConfigureAwait(false);
            // 200 and 403 pass; the response must still carry the exact request URI.
            if (response.StatusCode is not HttpStatusCode.OK and not HttpStatusCode.Forbidden || response.RequestMessage?.RequestUri != uri)
                throw new InvalidDataException("fixed asset transport was not exact");
            observeResponse?.Invoke(request, response);
            Observe(request, AssetResponsePhase.HttpAccepted);
            if (!Unencoded(response.Content.Headers))
                throw new InvalidDataException("fixed asset transport was not exact");
            return response;
        }
        catch (Exception)
        {
            // Any failure disposes the response before rethrowing, so a caller only ever gets a
            // response that passed every check.
            response?.Dispose();
            throw;
        }
    }
}
internal sealed class AssetCiphertextBoundary(string host, string objectKey, string url, int length, HttpMessageHandler? inner = null, OrdinaryCommandObservation? observation = null) : DelegatingHandler(inner ?? AssetHttpBoundary.CreateTransport())
{
    /// <summary>
    /// Resolving the URL here makes an unknown key or mismatched host fail when the handler is
    /// constructed, not on first send.
    /// </summary>
    private readonly Uri expected = AssetCiphertext.Url(host, objectKey, url);
    /// <summary>
    /// Only the two sizes that Length can return are accepted.
    /// </summary>
    private readonly int exactLength = length is 56 or 548 ? length : throw new InvalidDataException();
    private readonly OrdinaryCommandObservation? observation = observation;

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancel)
    {
        HttpResponseMessage? response = null;
        try
        {
            if (request.RequestUri != expected) throw new InvalidDataException("asset URL does not match product manifest");
            HttpRequestHeaders headers = request.Headers;
            // The request must carry no Authorization, DPoP or DPoP-Nonce header and exactly one
            // Accept value equal to the ciphertext media type.
            if (headers.TryGetValues("Authorization", out _) || headers.TryGetValues("DPoP", out _) || headers.TryGetValues("DPoP-Nonce", out _)
                || !headers.TryGetValues("Accept", out System.Collections.Generic.IEnumerable<string>? accept) || accept.SequenceEqual(["application/vnd.dorvoza.p4.ciphertext+octet-stream"]) is not true)
                throw new InvalidDataException("fixed asset transport was not exact");
            response = await base.SendAsync(request, cancel).ConfigureAwait(false);
            // The response must answer the expected URI, use status 200 or 403, and have the
            // ciphertext media type.
            if (response.StatusCode is not HttpStatusCode.OK and not HttpStatusCode.Forbidden || response.RequestMessage?.RequestUri != expected || !expected.IsAbsoluteUri || response.Content.Headers.ContentType?.MediaType != "application/vnd.dorvoza.p4.ciphertext+octet-stream")
                throw new InvalidDataException("fixed asset transport was not exact");
            observation?.Phase((byte)AssetResponsePhase.HttpAccepted);
            // Content-Type and Content-Encoding may be absent but, when present, must have exactly
            // one value.
            foreach (string singleton in new[] { "Content-Type", "Content-Encoding" })
                if (response.Content.Headers.TryGetValues(singleton, out System.Collections.Generic.IEnumerable<string>? values) && values.Count() != 1)
                    throw new InvalidDataException("fixed asset delivery headers are invalid");
            if (!AssetHttpBoundary.Unencoded(response.Content.Headers))
                throw new InvalidDataException("fixed asset delivery headers are invalid");
            // A missing Content-Length fails as well, so a chunked response cannot pass.
            if (response.Content.Headers.ContentLength is not long value)
                throw new InvalidDataException("fixed asset delivery headers are invalid");
            if (value != exactLength)
                throw new InvalidDataException("fixed asset response was not exact");
            byte[] bytes = new byte[exactLength];
            int read = 0;
            await using (Stream stream = await response.Content.ReadAsStreamAsync(cancel).ConfigureAwait(false))
            {
                // ReadAsync may return fewer bytes than asked, so the loop continues until the
                // buffer is full; a 0 return means the stream ended early and throws.
                while (read < bytes.Length)
                {
                    int count = await stream.ReadAsync(bytes.AsMemory(read), cancel).ConfigureAwait(false);
                    if (count == 0) throw new InvalidDataException("fixed asset response was not exact");
                    read += count;
                }
            }
            // The content is replaced with the buffered bytes, copying the original content
            // headers, so later readers see exactly exactLength bytes.
            ByteArrayContent content = new(bytes);
            foreach (KeyValuePair<string, IEnumerable<string>> header in response.Content.Headers)
                content.Headers.TryAddWithoutValidation(header.Key, header.Value);
            response.Content = content;
            return response;
        }
        catch (Exception)
        {
            response?.Dispose();
            throw;
        }
    }
}
