namespace DorvoZa.Auth;

/// <summary>
///     Resolves a usable Microsoft Graph access token for OneDrive tools.
/// </summary>
public static class OneDriveToolSession
{
    /// <summary>
    ///     Returns a non-expired access token, refreshing via OAuth when needed.
    /// </summary>
    public static Task<string> GetAccessTokenAsync(
        ITokenStore store,
        bool allowInteractiveLogin = false,
        CancellationToken cancellationToken = default)
    {
        // The interactive flag is accepted but not forwarded; this path never opens a browser.
        ArgumentNullException.ThrowIfNull(store);
        return OneDriveTokenManager.GetAccessTokenAsync(store, cancellationToken);
    }
}
