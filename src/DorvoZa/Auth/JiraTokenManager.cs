/*
 * Gets a usable Atlassian access token from an ITokenStore. It tries, in order, the stored token,
 * then a refresh-token exchange, then, if allowed, an interactive browser login. After each new
 * token pair is written, JiraCloudIdProbe looks up the cloud id, which is stored only when
 * non-empty. A failed probe therefore leaves any earlier cloud id in place.
 */
using DorvoZa.Config;

namespace DorvoZa.Auth;

/// <summary>
///     Atlassian OAuth 2.0 3LO using the pluggable <see cref="ITokenStore" />. The plugin supplies
///     a <see cref="CredentialStoreBackend" /> (BBLink <c>cs</c> op); in-memory tokens are never the
///     source of truth for secrets across process restarts.
/// </summary>
public static class JiraTokenManager
{
    /// <summary>
    ///     Interactive browser login: exchanges the code for a pair, refreshes the stored
    ///     credentials and returns the new <c>cloudid</c>.
    /// </summary>
    public static async Task<string> InteractiveLoginAsync(ITokenStore store, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(store);
        var cfg = AppConfig.Load();
        // The client id must be set and must differ from the credential-store placeholder.
        // Otherwise the method throws before any browser flow starts.
        if (string.IsNullOrEmpty(cfg.JiraClientId) ||
            cfg.JiraClientId == AppConfig.CredentialStoreSecretPlaceholder)
        {
            throw new InvalidOperationException("JiraClientId is not set (still a placeholder). Edit config.json via the plugin, then clear plugin cache.");
        }

        var pair = await OAuth2PkceClient.AcquirePairAsync(cfg, ct).ConfigureAwait(false);
        // The tokens are persisted before the cloud-id probe. If the probe finds nothing, they
        // stay stored and the method returns an empty string.
        await store.WriteJiraTokensAsync(pair.Access, pair.Refresh, pair.ExpiresAtUtc, ct).ConfigureAwait(false);
        var cloud = JiraCloudIdProbe.Fetch(pair.Access);
        if (cloud.Length > 0)
        {
            await store.WriteJiraCloudIdAsync(cloud, ct).ConfigureAwait(false);
        }

        return cloud;
    }

    /// <summary>
    ///     Returns a non-expired access token, refreshing via the current refresh token when needed.
    /// </summary>
    public static async Task<string> GetAccessTokenAsync(
        ITokenStore store,
        bool allowBrowserLogin = false,
        CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(store);
        var cfg = AppConfig.Load();
        var access = await store.ReadJiraAccessTokenAsync(ct).ConfigureAwait(false);
        var refresh = await store.ReadJiraRefreshTokenAsync(ct).ConfigureAwait(false);
        var expStr = await store.ReadJiraExpiresAtUtcAsync(ct).ConfigureAwait(false);
        // A missing or unparsable expiry becomes MinValue. That can never pass the freshness
        // check, so such a token always goes to the refresh path.
        var expiry = FunctionHelpers.TryParseIsoTime(expStr) ?? DateTimeOffset.MinValue;
        var now = DateTimeOffset.UtcNow;
        var acc = access ?? string.Empty;

        // A 60-second margin applies. With an expiry of 10:00:30 and now at 09:59:45, now+60s is
        // 10:00:45, which is past the expiry, so the token is treated as stale even though it is
        // still technically valid.
        if (!string.IsNullOrEmpty(acc) && expiry > now.AddSeconds(60))
        {
            return acc;
        }

        var rt = refresh ?? string.Empty;
        // A refresh is attempted only when OAuth is enabled in the configuration and a refresh
        // token is stored. A null result from TryRefreshAsync falls through to the browser-login
        // or exception path.
        if (cfg.UseJiraOAuth && !string.IsNullOrEmpty(rt))
        {
            var refreshed = await OAuth2PkceClient.TryRefreshAsync(rt, cfg, ct).ConfigureAwait(false);
            if (refreshed is not null)
            {
                await store.WriteJiraTokensAsync(
                        refreshed.AccessToken,
                        refreshed.RefreshToken,
                        refreshed.ExpiresAtUtc,
                        ct).ConfigureAwait(false);
                var newCloud = JiraCloudIdProbe.Fetch(refreshed.AccessToken);
                if (newCloud.Length > 0)
                {
                    await store.WriteJiraCloudIdAsync(newCloud, ct).ConfigureAwait(false);
                }

                return refreshed.AccessToken;
            }
        }

        if (allowBrowserLogin)
        {
            var cloud =
                await InteractiveLoginAsync(store, ct).ConfigureAwait(false);
            // The token is re-read from the store only when the login produced a cloud id. With an
            // empty cloud id, control reaches the exception even though the new tokens were
            // already written.
            if (string.IsNullOrEmpty(cloud) == false)
            {
                var after = await store.ReadJiraAccessTokenAsync(ct).ConfigureAwait(false);
                if (string.IsNullOrEmpty(after) == false)
                {
                    return after;
                }
            }
        }

        throw new InvalidOperationException("Jira token missing or expired. Run interactive login from ToolPackage or re-run with allowBrowserLogin=true.");
    }
}
