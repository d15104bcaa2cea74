/*
 * Gets a usable Microsoft Graph access token from an ITokenStore. It returns the stored token
 * while it is more than two minutes from expiry, and otherwise refreshes it through
 * OAuth2PkceClient and writes the results back. Unlike the Jira path, there is no browser fallback
 * here: a missing refresh token or a failed refresh throws. InteractiveLoginAsync is the separate
 * entry point that seeds the store.
 */
using System.Globalization;

namespace DorvoZa.Auth;

/// <summary>
///     Microsoft Graph OAuth 2.0 using the pluggable <see cref="ITokenStore" />.
/// </summary>
public static class OneDriveTokenManager
{
    private static async Task TryWriteExpiryAsync(
        ITokenStore store,
        string? expires,
        CancellationToken cancell)
    {
        // An empty expiry leaves whatever expiry was stored before unchanged.
        if (string.IsNullOrEmpty(expires))
        {
            return;
        }

        await store.WriteMicrosoftExpiresAtUtcAsync(expires, cancell).ConfigureAwait(false);
    }

    /// <summary>
    ///     Returns a non-expired Microsoft Graph access token, refreshing when needed.
    /// </summary>
    public static async Task<string> GetAccessTokenAsync(
        ITokenStore store,
        CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(store);
        var access = await store.ReadMicrosoftAccessTokenAsync(cancellationToken)
            .ConfigureAwait(false);
        var refresh = await store.ReadMicrosoftRefreshTokenAsync(cancellationToken)
            .ConfigureAwait(false);
        var expStr = await store.ReadMicrosoftExpiresAtUtcAsync(cancellationToken)
            .ConfigureAwait(false);
        var expiryOpt = FunctionHelpers.TryParseIsoTime(expStr);
        // A missing or unparsable expiry becomes MinValue, which forces the refresh path.
        var expiryVal = expiryOpt.HasValue ? expiryOpt.Value : DateTimeOffset.MinValue;
        var now = DateTimeOffset.UtcNow;
        var acc = access ?? string.Empty;

        // A 120-second margin applies. With an expiry of 10:01:00 and now at 09:59:30, now+120s is
        // 10:01:30, which is past the expiry, so the method refreshes instead of returning the
        // token.
        if (!string.IsNullOrEmpty(acc) && expiryVal > now.AddSeconds(120))
        {
            return acc;
        }

        var rt = refresh ?? string.Empty;
        if (string.IsNullOrEmpty(rt))
        {
            throw new InvalidOperationException("No Microsoft Graph credentials stored. Run interactive login from ToolPackage.");
        }

        var refreshed = await OAuth2PkceClient.TryRefreshMicrosoftAsync(rt, cancellationToken)
            .ConfigureAwait(false);
        if (refreshed is null)
        {
            throw new InvalidOperationException("Failed to refresh Microsoft Graph token; re-run interactive login.");
        }

        await store.WriteMicrosoftAccessTokenAsync(refreshed.AccessToken, cancellationToken)
            .ConfigureAwait(false);
        // The old refresh token is kept when the refresh response carries none. This lets later
        // refreshes still work.
        if (!string.IsNullOrEmpty(refreshed.RefreshToken))
        {
            await store.WriteMicrosoftRefreshTokenAsync(refreshed.RefreshToken, cancellationToken)
                .ConfigureAwait(false);
        }

        // Here the refreshed expiry string is stored as received. Only InteractiveLoginAsync
        // normalizes it to UTC.
        await TryWriteExpiryAsync(store, refreshed.ExpiresAtUtc, cancellationToken).ConfigureAwait(false);
        return refreshed.AccessToken;
    }

    /// <summary>
    ///     Opens the browser, captures the authorization-code redirect, and persists Microsoft tokens.
    /// </summary>
    public static async Task InteractiveLoginAsync(
        ITokenStore store,
        CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(store);
        var pair = await OAuth2PkceClient.AcquireMicrosoftPairAsync(cancellationToken)
            .ConfigureAwait(false);
        await store.WriteMicrosoftAccessTokenAsync(pair.AccessToken, cancellationToken)
            .ConfigureAwait(false);
        // The same rule as the refresh path applies: an empty refresh token or expiry leaves the
        // stored value untouched.
        if (!string.IsNullOrEmpty(pair.RefreshToken))
        {
            await store.WriteMicrosoftRefreshTokenAsync(pair.RefreshToken, cancellationToken)
                .ConfigureAwait(false);
        }

        if (!string.IsNullOrEmpty(pair.ExpiresAtUtc))
        {
            // The expiry is parsed with the current culture and RoundtripKind, converted to UTC,
            // and written in round-trip "O" format. For example, a value with a +02:00 offset is
            // stored two hours earlier with a Z suffix. A parse failure throws after the access
            // and refresh tokens have already been written.
            await store.WriteMicrosoftExpiresAtUtcAsync(
                    DateTimeOffset.Parse(
                        pair.ExpiresAtUtc,
                        null,
                        DateTimeStyles.RoundtripKind).UtcDateTime.ToString("O", CultureInfo.InvariantCulture),
                    cancellationToken)
                .ConfigureAwait(false);
        }
    }
}
