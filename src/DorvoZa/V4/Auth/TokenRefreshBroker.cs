using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace DorvoZa.V4.Auth;

/// <summary>
/// Single GUARANTEED refresh path. Call <see cref="GetValidTokenAsync"/> anywhere
/// before an API request; call <see cref="InvalidateAndRefreshAsync"/> on any 401. SemaphoreSlim(1,1)
/// guarantees at most one in-flight refresh even across concurrent callers.
/// </summary>
public static class TokenRefreshBroker
{
    /// <summary>
    /// Count 1 and max 1 make this a mutex; every WaitAsync is paired with a Release in a finally
    /// block.
    /// </summary>
    private static readonly SemaphoreSlim Gate = new(1, 1);

    /// <summary>Returns current id_token (refreshed if expired/near-expiry), or null if unrecoverable.</summary>
    public static async Task<string?> GetValidTokenAsync()
    {
        var tok = IdentityConfig.LoadTokens();
        if (tok is null) return null;
        if (!tok.IsExpired) return tok.IdToken;

        // Only the expired path takes the gate, so calls holding a still-valid token never wait
        // behind a refresh in progress.
        await Gate.WaitAsync();
        try
        {
            // Re-read under lock — another caller may have refreshed already.
            tok = IdentityConfig.LoadTokens();
            if (tok is null) return null;
            if (!tok.IsExpired) return tok.IdToken;
            return await RefreshAsync(tok);
        }
        finally { Gate.Release(); }
    }

    /// <summary>Called when an API request got 401 — force a refresh.</summary>
    public static async Task<string?> InvalidateAndRefreshAsync()
    {
        await Gate.WaitAsync();
        try
        {
            var tok = IdentityConfig.LoadTokens();
            // No expiry check here, unlike the path above: a 401 means the server refused the
            // token even if it still looks valid locally.
            return tok is null ? null : await RefreshAsync(tok);
        }
        finally { Gate.Release(); }
    }

    /// <summary>
    /// Every failure here returns null and leaves the stored tokens untouched: no refresh token, a
    /// non-success status, or a body without id_token.
    /// </summary>
    private static async Task<string?> RefreshAsync(StoredTokens tok)
    {
        if (string.IsNullOrEmpty(tok.RefreshToken)) return null;

        using var client = new HttpClient();
        using var resp = await client.PostAsync(IdentityConfig.TokenEndpoint,
            new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["grant_type"] = "refresh_token",
                ["client_id"] = IdentityConfig.ClientIdTuner,
                ["refresh_token"] = tok.RefreshToken!
            }));

        if (!resp.IsSuccessStatusCode) return null;
        var json = await resp.Content.ReadFromJsonAsync<TokenResponse>();
        if (json?.id_token is null) return null;

        // Preserve the refresh token: IdentityServer may not rotate it on this call
        var refreshed = new StoredTokens(
            json.id_token,
            json.access_token ?? tok.AccessToken,
            json.refresh_token ?? tok.RefreshToken, // keep the existing one if none returned
            tok.Scopes,
            DateTimeOffset.UtcNow.AddSeconds(json.expires_in ?? 3600));
        // The save happens while the caller still holds the gate, so a caller waiting on it
        // re-reads the new tokens rather than refreshing again.
        IdentityConfig.SaveTokens(refreshed);
        return refreshed.IdToken;
    }

    private sealed class TokenResponse
    {
        [JsonPropertyName("id_token")] public string? id_token { get; set; }
        [JsonPropertyName("access_token")] public string? access_token { get; set; }
        [JsonPropertyName("refresh_token")] public string? refresh_token { get; set; }
        [JsonPropertyName("expires_in")] public int? expires_in { get; set; }
    }
}
