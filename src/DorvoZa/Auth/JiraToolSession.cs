namespace DorvoZa.Auth;

/// <summary>
///     Resolves a usable Atlassian OAuth 2.0 3LO access token for Jira REST tools.
/// </summary>
public static class JiraToolSession
{
    /// <summary>
    ///     Returns a non-expired access token, refreshing via OAuth when needed.
    /// </summary>
    public static Task<string> GetAccessTokenAsync(
        ITokenStore store,
        bool allowInteractiveLogin = false,
        CancellationToken cancellationToken = default)
    {
        // Thin wrapper that keeps the Jira tool entry point separate from the token manager; the
        // interactive flag is passed straight through.
        ArgumentNullException.ThrowIfNull(store);
        return JiraTokenManager.GetAccessTokenAsync(
            store,
            allowInteractiveLogin,
            cancellationToken);
    }
}
