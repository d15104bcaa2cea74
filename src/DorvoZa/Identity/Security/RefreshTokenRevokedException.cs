namespace DorvoZa.Identity.Security;

/// <summary>
/// Thrown by <see cref="TokenRefreshService.RefreshAsync"/> when Google definitively rejected the cached refresh token — a 400 <c>invalid_grant</c> or a 401 <c>WWW-Authenticate</c> reauth challenge. The session is unrecoverable by refreshing and the caller should sign the user out and prompt for re-auth, rather than presenting a connection problem and continuing to retry the same dead token.
/// </summary>
public sealed class RefreshTokenRevokedException : Exception
{
    /// <summary>
    /// This can be null when the rejection came as a 401 challenge with no parseable error body.
    /// </summary>
    public OAuthError? Error { get; }

    public RefreshTokenRevokedException(OAuthError? error)
        : base("Google Sign-In has expired or been revoked. Please sign in again.")
    {
        // The message is fixed and user-facing; the parsed error details are carried only through
        // Error.
        Error = error;
    }
}
