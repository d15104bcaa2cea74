using System.Buffers.Binary;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace DorvoZa.Identity.Security;

// Compiled-in proof that a desktop exchange request (and hence its one-time
// proof-of-work nonce, which is keyed to the exact request body the hint is
// embedded in) comes from THIS build of the app, not just any client that
// happens to hold a valid Google ID token.
//
// SECURITY [M3]: this used to be a file/argv value that a client with Bearer
// could simply supply itself. Now compiled in: it earns a distinct
// nonce-rate-limit BUCKET so the (50/min/IP) nonce budget doesn't contend
// with arbitrary Bearer holders; the only real
// one-request-per-issued-nonce protection is that each nonce is single-use.
internal static class TorleroClientFingerprint
{
    /// <summary>
    /// Desktop client fingerprint. MUST match
    /// google-api-proxy's ExchangeEndpoint.ClientFingerprintHex.
    /// </summary>
    public const string ClientFingerprintHex =
        "CLIENT_FINGERPRINT_PLACEHOLDER";
}

// SECURITY [N2]: Argon2id-based proof-of-work nonce, replacing naive leading-
// zero-bit SHA-256 PoW (GPU-friendly, cheap per attempt). Argon2id is memory-
// hard, so it forces an attacker to provision real RAM per concurrent attempt
// rather than just burning cheap GPU cycles. The secret a client must compute
// is
//
//   proof = SHA-256( secretPart || BBCV1-nonce-v1 || SHA256(token) || ";" ||
//                    method || ";" || path || ";" || SHA256(body) )
//
// where secretPart = Argon2id(password = ASCII hex nonce,
//                             salt     = raw nonce bytes concatenated after
//                                        the UTF-8 bytes of
//                                        "BBCV1-argon2-salt-v1",
//                             t=2, m=19 MiB, p=1, seed-size=32).
internal static partial class ClientNonce
{
    /// <summary>Name of the nonce request header.</summary>
    public const string NonceHeader = "X-Client-Nonce";

    /// <summary>Name of the proof request header.</summary>
    public const string ProofHeader = "X-Client-Nonce-Proof";

    /// <summary>UTF-8 domain-separation literal mixed into the final proof alongside the Argon2id seed.</summary>
    public const string ProofDomain = "BBCV1-nonce-v1";

    /// <summary>
    /// The UTF-8 bytes of this prefix go before the raw nonce bytes to form the Argon2id salt.
    /// Changing it invalidates every proof.
    /// </summary>
    private const string ArgonSaltDomain = "BBCV1-argon2-salt-v1";

    // Fixed (not adaptively tuned) Argon2id parameters: t=2 passes, m=19 MiB,
    // p=1. `hash-length` matches the proof width (32 bytes).
    private const uint Iterations = 2;
    /// <summary>
    /// 19 * 1024 = 19456 KiB per attempt. The server must use the same t, m and p values, or the
    /// proofs will not match.
    /// </summary>
    private const uint MemorySizeKiB = 19 * 1024; // 19 MiB
    private const uint DegreeOfParallelism = 1;

    /// <summary>One-time proof-of-work challenge issued by google-api-proxy's <c>/auth/nonce</c> endpoint.</summary>
    public sealed record Challenge(string Nonce);

    /// <summary>
    /// Why <see cref="FetchAsync(string, string, CancellationToken)"/> returned no usable nonce, so callers can
    /// surface a genuine credential rejection differently from a transient
    /// network/server fault (only HTTP 401 means "Google token rejected").
    /// </summary>
    public enum NonceError
    {
        /// <summary>No nonce was obtained; retry later — the request never
        /// displaced a credential verdict (network/timeout/server fault/
        /// malformed response).</summary>
        Unavailable,

        /// <summary>The exchange's own 401 rate-limit response (a sibling
        /// request already spent this token's budget within ~24h) — not a
        /// credential verdict; retry after cool-down. Distinct from
        /// <see cref="Rejected"/> so the caller doesn't present "your Google
        /// token was rejected" for a self-inflicted cool-down.</summary>
        ExchangeRetry,

        /// <summary>The proxy returned 401: the caller's Google token was
        /// rejected (bad/expired/revoked) — a real credential failure; the
        /// caller should present "try again" without retrying immediately.</summary>
        Rejected,
    }

    // SECURITY [APP-C]: Shared PooledConnectionLifetime handler so concurrent
    // requests reuse HTTP/2 connections; the exchange path reuses the
    // same pool rather than spinning up a fresh handler per attempt.
    /// <summary>Shared HTTP client pool used by the exchange path (process-lifetime handler).</summary>
    public static readonly HttpClient SharedHttp = new(new SocketsHttpHandler
    {
        PooledConnectionLifetime = TimeSpan.FromMinutes(10),
    });

    /// <summary>
    /// Fetches a fresh nonce from <c>POST /auth/nonce</c>, distinguishing a
    /// genuine credential rejection (HTTP 401) from a transient network/server
    /// fault, so callers can count them separately.
    /// </summary>
    public static Task<(Challenge? Challenge, NonceError Error)> FetchAsync(
        string identityServerUrl,
        string googleIdToken,
        CancellationToken cancellationToken)
        => FetchAsync(FreshClient, identityServerUrl, googleIdToken, cancellationToken);

    /// <summary>
    /// On success the error slot holds Unavailable only as a filler, so callers must test Challenge
    /// first.
    /// </summary>
    internal static async Task<(Challenge? Challenge, NonceError Error)> FetchAsync(
        System.Func<HttpClient> clientFactory,
        string identityServerUrl,
        string googleIdToken,
        CancellationToken cancellationToken)
    {
        var attempt = await FetchAttemptAsync(
            clientFactory, identityServerUrl, googleIdToken, cancellationToken).ConfigureAwait(false);
        // A challenge wins whatever the error value is; the error is reported only when there is
        // no challenge.
        return attempt.Challenge is not null
            ? (attempt.Challenge, NonceError.Unavailable)
            : (null, attempt.Error);
    }

    // A nonce is a one-time artifact — an exchange consumes it whether or not
    // the exchange ultimately succeeds. Restarting here keys the nonce fetch
    // itself off the CURRENT token each spin.

    // Empirically observed during live verification: the first /auth/nonce
    // request per process often 401s (the proxy logs "Invalid Google token"
    // despite an identical token verifying fine minutes later) — a one-off
    // cold-path quirk, not a real credential failure. Two attempts per token
    // isolates the known transient; both 401 before "rejected" is claimed.
    private const int MaxFetchAttemptsPerToken = 2;

    /// <summary>For testing.</summary>
    internal static (Challenge? Challenge, NonceError Error) TestFetch(
        System.Func<HttpClient> clientFactory,
        string identityServerUrl,
        string googleIdToken,
        CancellationToken cancellationToken)
        => FetchAsync(clientFactory, identityServerUrl, googleIdToken, cancellationToken)
            .GetAwaiter().GetResult();

    private static async Task<FetchAttempt> FetchAttemptAsync(
        System.Func<HttpClient> clientFactory,
        string identityServerUrl,
        string googleIdToken,
        CancellationToken cancellationToken)
    {
        HttpResponseMessage? response = null;
        try
        {
            var attempt = 0;
            // Only a 401 loops, and only up to MaxFetchAttemptsPerToken. Every other status
            // returns on the first pass.
            while (true)
            {
                attempt++;
                // Each attempt gets its own client from the factory and disposes it, which keeps
                // the retry off the first connection.
                using var client = clientFactory();
                using var request = new HttpRequestMessage(
                    HttpMethod.Post,
                    new Uri(new Uri(identityServerUrl), "/auth/nonce"));
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", googleIdToken);
                // The nonce endpoint authenticates this process with the same
                // compiled client fingerprint as token exchange.
                request.Headers.TryAddWithoutValidation(
                    ClientFingerprintFormat.Header, TorleroClientFingerprint.ClientFingerprintHex);
                // This disposes any earlier response before it is replaced, so at most one stays
                // alive.
                response?.Dispose();
                response = await client.SendAsync(request, cancellationToken).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    var payload = await response.Content
                        .ReadFromJsonAsync<ChallengeResponse>(JsonOptions.Default, cancellationToken)
                        .ConfigureAwait(false);
                    // A missing or empty nonce in a 2xx reply counts as Unavailable, not as a
                    // credential failure.
                    return payload?.Nonce is not { Length: > 0 } nonce
                        ? new FetchAttempt(null, NonceError.Unavailable)
                        : new FetchAttempt(new Challenge(nonce), NonceError.Unavailable);
                }

                var status = (int)response.StatusCode;
                // With a limit of 2, the first 401 is retried once. A second 401 is then
                // classified below.
                if (status == 401 && attempt < MaxFetchAttemptsPerToken)
                {
                    response.Dispose();
                    response = null;
                    continue;
                }

                // ExchangeRetry needs a repeated 401 that SelfInflictedExchange401.IsBackOff
                // recognizes. A repeated 401 without that mark is Rejected.
                return new FetchAttempt(
                    null,
                    status == 401
                        ? (attempt > 1 && SelfInflictedExchange401.IsBackOff(response)
                            ? NonceError.ExchangeRetry
                            : NonceError.Rejected)
                        : NonceError.Unavailable);
            }
        }
        catch
        {
            // Network errors, timeouts, cancellation and bad JSON all map to Unavailable.
            return new FetchAttempt(null, NonceError.Unavailable);
        }
        finally
        {
            // The response is disposed on every exit, including the early returns inside the loop.
            response?.Dispose();
        }
    }

    private sealed record FetchAttempt(Challenge? Challenge, NonceError Error);

    private sealed class ChallengeResponse
    {
        [JsonPropertyName("nonce")] public string? Nonce { get; set; }
    }
}
