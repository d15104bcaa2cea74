using System.Text.Json;
using DorvoZa.Identity.Models;

namespace DorvoZa.Identity.Services;

/// <summary>
/// Handles device ↔ user token exchange with Identity Server 4.
/// Each device generates a unique ID and receives a long-lived refresh token.
/// </summary>
public class DeviceTokenService
{
    private readonly HttpClient _http;

    /// <summary>Fires when Identity Server broadcasts a force-logout for this device.</summary>
    public event Action? ForceLogoutReceived;

    /// <summary>
    /// Without an injected client, each instance creates and keeps its own HttpClient.
    /// </summary>
    public DeviceTokenService(HttpClient? http = null)
    {
        _http = http ?? new HttpClient();
    }

    /// <summary>
    /// Step 1: Initial exchange — called on first launch after PKCE login.
    /// Gets access + device refresh token using the PKCE refresh token.
    /// </summary>
    public async Task<AuthResult> InitialExchangeAsync(string userRefreshToken)
    {
        try
        {
            var request = new HttpRequestMessage(HttpMethod.Post, IdentityConfig.DeviceTokenGrantEndpoint);
            request.Headers.TryAddWithoutValidation("X-Device-Id", IdentityConfig.DeviceId);
            request.Headers.TryAddWithoutValidation("X-Device-Name", IdentityConfig.DeviceName);
            request.Content = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["grant_type"] = "device_refresh_token",
                ["client_id"] = IdentityConfig.ClientId,
                ["refresh_token"] = userRefreshToken,
                ["device_id"] = IdentityConfig.DeviceId,
                ["device_name"] = IdentityConfig.DeviceName,
                ["app_version"] = IdentityConfig.AppVersion
            });

            // The parser runs inside this try, so a non-JSON body or a missing access_token ends
            // as this generic failure.
            var response = await _http.SendAsync(request);
            return await ParseTokenResponseAsync(response);
        }
        catch { return AuthResult.Failure("Initial exchange failed."); }
    }

    /// <summary>
    /// Step 2: Subsequent launches — uses the stored device refresh token.
    /// Gets a new access token without requiring user credentials.
    /// </summary>
    public async Task<AuthResult> RefreshAccessTokenAsync(string deviceRefreshToken)
    {
        try
        {
            var request = new HttpRequestMessage(HttpMethod.Post, IdentityConfig.DeviceTokenGrantEndpoint);
            request.Headers.TryAddWithoutValidation("X-Device-Id", IdentityConfig.DeviceId);
            // Later launches send only the device id header and a plain refresh_token grant. The
            // device name and app version go only with the initial exchange.
            request.Content = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["grant_type"] = "refresh_token",
                ["client_id"] = IdentityConfig.ClientId,
                ["refresh_token"] = deviceRefreshToken
            });

            var response = await _http.SendAsync(request);
            return await ParseTokenResponseAsync(response);
        }
        catch { return AuthResult.Failure("Token refresh failed."); }
    }

    /// <summary>
    /// Deactivates this device session on the server (e.g. on uninstall).
    /// </summary>
    public async Task<bool> DeactivateDeviceAsync()
    {
        try
        {
            var body = JsonSerializer.Serialize(new { device_id = IdentityConfig.DeviceId });
            var request = new HttpRequestMessage(HttpMethod.Post, IdentityConfig.DeviceDeactivateEndpoint)
            {
                Content = new StringContent(body, System.Text.Encoding.UTF8, "application/json")
            };
            var response = await _http.SendAsync(request);
            // Only the HTTP status decides the result; the response body is never read.
            return response.IsSuccessStatusCode;
        }
        catch { return false; }
    }

    // ─── Response parser ──────────────────────────────────────────────────────

    private async Task<AuthResult> ParseTokenResponseAsync(HttpResponseMessage response)
    {
        // The HTTP status is not checked. An "error" property means failure even on 2xx, and a
        // non-2xx body without one is read as tokens.
        var json = await response.Content.ReadAsStringAsync();
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;

        if (root.TryGetProperty("error", out var err))
        {
            var code = err.GetString() ?? "unknown";
            var desc = root.TryGetProperty("error_description", out var d) ? d.GetString() ?? "" : "";

            // Handle force-termination broadcast
            if (code == "force_logout")
                ForceLogoutReceived?.Invoke();

            return AuthResult.Failure($"{code}: {desc}");
        }

        // access_token is required, and GetProperty throws when it is absent. expires_in must be
        // an integer number of seconds, e.g. 3600 gives one hour. is_first_activation is false
        // when absent.
        return AuthResult.Ok(
            accessToken: root.GetProperty("access_token").GetString()!,
            refreshToken: root.TryGetProperty("refresh_token", out var rt) ? rt.GetString() : null,
            expiresIn: root.TryGetProperty("expires_in", out var exp)
                ? TimeSpan.FromSeconds(exp.GetInt32()) : null,
            deviceId: root.TryGetProperty("device_id", out var did) ? did.GetString() : null,
            isFirstActivation: root.TryGetProperty("is_first_activation", out var fa) && fa.GetBoolean()
        );
    }
}
