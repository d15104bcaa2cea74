using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using DorvoZa.Identity.Security;

namespace DorvoZa.Identity.Play;

/// <summary>
/// Calls google-api-proxy's /auth/exchange to swap a Google ID token for a
/// server-side {accounts, primaryAccountId, expiresAt, iss, aud}.
/// </summary>
public sealed class ExchangeService
{
    /// <summary>
    /// Must match google-api-proxy's ExchangeEndpoint.ClientFingerprintHex: the
    /// fixed compiled constant that ties a desktop exchange request (and hence
    /// its one-time nonce) to this exact binary. Compiled in, NOT read from a
    /// file or argv — see that constant's doc block for why (M3).
    /// </summary>
    /// <remarks>Internal for testability — production code has no other
    /// <c>X-Client-Fingerprint</c> source.</remarks>
    internal const string ClientFingerprintHex =
        TorleroClientFingerprint.ClientFingerprintHex;

    public sealed record ExchangeResult(
        string? SessionToken,
        IReadOnlyList<string> AccountIds,
        string PrimaryAccountId,
        DateTimeOffset ExpiresAt,
        /// <summary>True when the exchange came back with a failure status (401/403/429: the caller's Google token was rejected). False on network errors (status 0).</summary>
        bool AuthRejected);

    /// <summary>
    /// Returns null on a nonce fault, a network error, an exception or a null body. On a
    /// non-success status it returns a result with a null token and AuthRejected saying whether the
    /// token was refused. Otherwise it returns the session data.
    /// </summary>
    public async Task<ExchangeResult?> ExchangeAsync(
        string identityServerUrl,
        string googleIdToken,
        CancellationToken cancellationToken)
    {
        // The proxy derives the signing key from whichever "preferred" account
        // this hints at (the caller's own account), so the session token only
        // verifies on the caller's own desktop install.
        //
        // SECURITY [N2]: every exchange first gets a single-use proof-of-work
        // nonce from POST /auth/nonce (itself rate-limited), to be redeemed
        // alongside the (similarly rate-limited) exchange. A 401 from the
        // nonce request is a genuine credential failure (bad/expired Google
        // token); any other non-success surfaces as a retryable network error
        // (returned as the same AuthRejected=false exchange failure).
        var (nonceChallenge, nonceError) = await ClientNonce
            .FetchAsync(identityServerUrl, googleIdToken, cancellationToken).ConfigureAwait(false);
        if (nonceChallenge is null)
        {
            // Only a 401 verdict becomes AuthRejected=true. ExchangeRetry and Unavailable both
            // fall through to null, so the caller treats them as retryable.
            if (nonceError == ClientNonce.NonceError.Rejected)
            {
                // default(DateTimeOffset) equals DateTimeOffset.MinValue, so every failure result
                // carries the same ExpiresAt.
                return new ExchangeResult(null, Array.Empty<string>(), string.Empty,
                    default, AuthRejected: true);
            }

            return null;
        }

        // The nonce must be solved before the proof header is computed, and the solve is a
        // memory-hard Argon2id run.
        var nonce = ClientNonce.SolveChallenge(nonceChallenge);
        // The hint is built from the same token that goes in the Bearer header, so the body, and
        // with it the SHA256(body) in the proof, differs per token.
        var body = new { hint = ClientFingerprintFormat.FingerprintForHint(googleIdToken) };
        using var request = new HttpRequestMessage(
            HttpMethod.Post,
            new Uri(new Uri(identityServerUrl), "/auth/exchange"));
        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", googleIdToken);
        // The body is serialized once and these same bytes are both sent and hashed into the proof
        // binding. Serializing again could produce different bytes and break the SHA256(body)
        // match.
        var bodyJson = JsonSerializer.Serialize(body, JsonOptions.Default);
        request.Content = new StringContent(bodyJson, Encoding.UTF8, "application/json");
        // X-Client-Fingerprint is compiled-in (see ClientFingerprintHex) — NOT
        // read from argv/file: an attacker-plantable file/argv value would let a
        // replayed request pass the fingerprint gate (M3).
        request.Headers.TryAddWithoutValidation(ClientFingerprintFormat.Header, ClientFingerprintHex);
        // SECURITY [N2]: single-use proof-of-work nonce, bound to
        // SHA256(token);METHOD;PATH;SHA256(body).
        request.Headers.TryAddWithoutValidation(
            ClientNonce.NonceHeader, nonceChallenge.Nonce);
        // The method "POST" and the path "/auth/exchange" in the binding must match the request
        // built above, or the proof will not verify.
        request.Headers.TryAddWithoutValidation(
            ClientNonce.ProofHeader,
            ClientNonce.ComputeProof(ClientNonce.RequestBinding(googleIdToken, "POST", "/auth/exchange", bodyJson), nonce));

        try
        {
            // SharedHttp lives for the whole process and is not disposed here; only the response
            // is.
            using var response = await ClientNonce.SharedHttp
                .SendAsync(request, cancellationToken).ConfigureAwait(false);

            if (!response.IsSuccessStatusCode)
            {
                // 401/403 = Google token rejected; 429 = proxy throttled this
                // caller. The server's one-time-nonce challenge is intentionally
                // coarse, so surface the same "retry" presentation for both.
                // Anything else (5xx/timeouts) stays retryable.
                var status = (int)response.StatusCode;
                // For example, 503 gives AuthRejected=false (retryable), while 429 counts as
                // rejected.
                var authRejected = status is 401 or 403 or 429;
                return new ExchangeResult(null, Array.Empty<string>(), string.Empty, DateTimeOffset.MinValue, authRejected);
            }

            // google-api-proxy returns camelCase JSON.
            var payload = await response.Content.ReadFromJsonAsync<ExchangeResponse>(JsonOptions.Default, cancellationToken);
            if (payload is null)
            {
                return null;
            }

            var accounts = payload.Accounts ?? Array.Empty<string>();
            // The primary falls back to the first account, then to "". For example, accounts
            // ["a","b"] with no primaryAccountId gives "a".
            var primary = payload.PrimaryAccountId ?? accounts.FirstOrDefault() ?? string.Empty;
            // The parse result is ignored. A missing or unparseable expiresAt leaves expiresAt at
            // DateTimeOffset.MinValue.
            DateTimeOffset.TryParse(payload.ExpiresAt, out var expiresAt);
            return new ExchangeResult(payload.SessionToken, accounts, primary, expiresAt, AuthRejected: false);
        }
        catch
        {
            // This also swallows OperationCanceledException, so a cancelled exchange returns null
            // instead of throwing.
            return null;
        }
    }

    // Web app's exchange response shape: { sessionToken, accounts, primaryAccountId, expiresAt, iss, aud }.
    private sealed class ExchangeResponse
    {
        [JsonPropertyName("sessionToken")] public string? SessionToken { get; set; }
        [JsonPropertyName("accounts")] public string[]? Accounts { get; set; }
        [JsonPropertyName("primaryAccountId")] public string? PrimaryAccountId { get; set; }
        [JsonPropertyName("expiresAt")] public string? ExpiresAt { get; set; }
        [JsonPropertyName("iss")] public string? Iss { get; set; }
        [JsonPropertyName("aud")] public string? Aud { get; set; }
    }
}
