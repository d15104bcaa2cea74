namespace DorvoZa.Identity;

/// <summary>
/// Distinguishes a genuine OAuth/OIDC rejection (user cancel, PKCE mismatch,
/// replayed or expired code - there is nothing to fix but signing in again)
/// from an infrastructure failure (the account server returned HTTP 500).
/// A structured status code is the reliable signal, not the presence of an
/// exception.
/// </summary>
public enum IdentityFailureKind
{
    /// <summary>
    /// Default value, so a result that never sets FailureKind reports None.
    /// </summary>
    None,
    OAuth,
    ServerError,
}

public sealed class IdentityOperationResult
{
    public string? AccessToken { get; init; }
    public string? RefreshToken { get; init; }
    public DateTimeOffset? ExpiresAt { get; init; }
    public string? Error { get; init; }

    /// <summary>
    /// Set when the identity server returned HTTP 500, so the UI can point the
    /// user at the operator support contact from the identity response (and
    /// the X-Trace-Id server-log correlation key) instead of showing a generic failure.
    /// </summary>
    public string? TraceId { get; init; }

    /// <summary>
    /// Fingerprint (lowercase hex, 12 characters, of SHA-256(session ticket))
    /// of the account this failure was about, when the account server could
    /// identify one. The pair (TraceId, SessionFingerprint) lets an operator
    /// find the server-side journal/stderr lines for exactly this failure and
    /// the affected account without the raw session ticket itself.
    /// </summary>
    public string? SessionFingerprint { get; init; }

    public int? StatusCode { get; init; }

    public string? SuggestedAction { get; init; }

    public string? LocalMoveLimitation { get; init; }

    public IdentityFailureKind FailureKind { get; init; }
    /// <summary>
    /// Success depends only on Error. A result carrying tokens but also an Error is a failure, and
    /// FailureKind is not consulted.
    /// </summary>
    public bool Succeeded => string.IsNullOrWhiteSpace(Error);
}

public sealed class LocalAccountResult
{
    public string Email { get; init; } = "";
    public string Password { get; init; } = "";
    /// <summary>
    /// Defaults to an empty result, which counts as succeeded because Error is null.
    /// </summary>
    public IdentityOperationResult Identity { get; init; } = new();
}
