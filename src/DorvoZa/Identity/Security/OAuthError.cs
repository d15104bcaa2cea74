using System.Text.Json.Serialization;

namespace DorvoZa.Identity.Security;

/// <summary>
/// Parsed OAuth 2.0 error response body for a failed request to the Google
/// token endpoint. Distinguishing <strong>permanent</strong> failures
/// (<c>invalid_grant</c>, <c>unauthorized_client</c>) from transient ones
/// (anything else: <c>temporarily_unavailable</c>, <c>server_error</c>, or
/// an empty body on a 503) is what lets the sign-in flow stop immediately
/// with a real error for a revoked/expired grant instead of retrying a
/// request that can never succeed and presenting that as a connection
/// problem. <c>invalid_grant</c>/<c>unauthorized_client</c> mean the refresh
/// token is permanently dead; retrying against it can never succeed.
/// </summary>
public sealed record OAuthError(string? Error, string? ErrorDescription)
{
    /// <summary>
    /// True when the error indicates the refresh token/grant is permanently
    /// dead (re-authentication required), as opposed to a transient
    /// server/rate-limit condition. Reauth cannot fix <c>invalid_client</c>
    /// (our OAuth client secret was revoked/regenerated in Google Cloud
    /// Console, or is mismatched) — that requires fixing the shipped client
    /// secret service-side, not signing the user out; treating it as a
    /// permanent sign-out would dump every install at once the moment the
    /// secret rotates (no fallback can fix it: Google hasn't supported client
    /// secret retrieval since 2019).
    /// </summary>
    public bool IsPermanent =>
        string.Equals(Error, "invalid_grant", StringComparison.Ordinal)
        || string.Equals(Error, "unauthorized_client", StringComparison.Ordinal);

    /// <summary>
    /// True for <c>invalid_client</c> — service-side client-secret rotation.
    /// Distinct from the permanently-dead refresh token above: reauth can't
    /// fix it, so callers must present a distinct "contact support" message
    /// rather than a vague "sign in again", and must NOT clear the session
    /// (that would dump a live install's session for a service-side fix).
    /// </summary>
    public bool IsClientAuthProblem =>
        string.Equals(Error, "invalid_client", StringComparison.Ordinal);

    /// <summary>
    /// Best-effort parse of a Google token-endpoint error response body
    /// (<c>{"error": "invalid_grant", "error_description": "Token has been
    /// expired or revoked."}</c>). Returns null when the body is empty or
    /// not valid JSON — a rare but real shape of the HTTP 503 outage case,
    /// which is treated as transient (never sign the user out).
    /// </summary>
    public static OAuthError? TryParse(string? body)
    {
        // An empty or whitespace body, such as some 503 replies, yields null and is treated as
        // transient.
        if (string.IsNullOrWhiteSpace(body))
        {
            return null;
        }

        try
        {
            // This uses the source-generated context, so no reflection-based metadata is needed
            // for OAuthErrorResponse.
            var parsed = System.Text.Json.JsonSerializer.Deserialize(body, OAuthErrorJsonContext.Default.OAuthErrorResponse);
            // A literal "null" JSON body deserializes to null and is handled like an empty body.
            if (parsed is null)
            {
                return null;
            }

            // Both fields null on an otherwise-valid-JSON {} body: there's
            // nothing actionable to classify (IsPermanent/IsClientAuthProblem
            // both require error to match a known string; both null means
            // treat as transient, same as an empty body).
            return new OAuthError(parsed.Error, parsed.ErrorDescription);
        }
        catch (System.Text.Json.JsonException)
        {
            // Malformed JSON is treated as transient too, so it never leads to a sign-out.
            return null;
        }
    }

    /// <summary>
    /// Wire shape of an RFC 6749 §5.2 error response body, as returned by
    /// Google's token endpoint for a failed <c>POST /token</c>.
    /// </summary>
    internal sealed class OAuthErrorResponse
    {
        /// <summary>
        /// The snake_case names follow the OAuth 2.0 wire format and differ from the record's
        /// property names.
        /// </summary>
        [JsonPropertyName("error")]
        public string? Error { get; set; }

        [JsonPropertyName("error_description")]
        public string? ErrorDescription { get; set; }
    }
}

[JsonSourceGenerationOptions]
[JsonSerializable(typeof(OAuthError.OAuthErrorResponse))]
internal partial class OAuthErrorJsonContext : JsonSerializerContext;
