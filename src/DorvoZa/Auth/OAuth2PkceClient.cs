using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;
using DorvoZa.Config;
using DorvoZa.Core;
using DorvoZa.Identity;

namespace DorvoZa.Auth;

/// <summary>Tokens of a browser login with the Atlassian 3LO flow.</summary>
public sealed record OAuth2TokenPair(string Access, string? Refresh, string? ExpiresAtUtc);

/// <summary>Tokens of a refresh, or of a Microsoft Graph login.</summary>
public sealed record OAuth2Tokens(string AccessToken, string? RefreshToken, string? ExpiresAtUtc);

/// <summary>
///     OAuth 2.0 authorization code flow with PKCE (RFC 7636) against Atlassian and Microsoft identity:
///     the browser is sent to the authorize page, the code comes back to a loopback listener on 127.0.0.1.
///     Endpoints come from <c>config.json</c> (<c>JiraAuthBaseUrl</c>, <c>MicrosoftAuthority</c>).
/// </summary>
public static class OAuth2PkceClient
{
    private const string DefaultJiraAuthBaseUrl = "https://auth.atlassian.com";
    private const string DefaultMicrosoftAuthority = "https://login.microsoftonline.com/common";
    private const string DefaultJiraScope = "read:jira-work write:jira-work read:jira-user offline_access";
    private const string MicrosoftScope = "Files.ReadWrite User.Read offline_access";
    private static readonly TimeSpan BrowserTimeout = TimeSpan.FromMinutes(5);
    private static readonly HttpClient Http = new();

    public static async Task<OAuth2TokenPair> AcquirePairAsync(JsonObject cfg, CancellationToken ct)
    {
        var tokens = await AcquireAsync(
                JiraAuthBaseUrl() + "/authorize",
                JiraAuthBaseUrl() + "/oauth/token",
                cfg.JiraClientId!,
                cfg["JiraScope"]?.ToString() ?? DefaultJiraScope,
                new Dictionary<string, string> { ["audience"] = "api.atlassian.com", ["prompt"] = "consent" },
                ct)
            .ConfigureAwait(false);
        return new OAuth2TokenPair(tokens.AccessToken, tokens.RefreshToken, tokens.ExpiresAtUtc);
    }

    /// <summary>New Jira tokens for a refresh token (the old one stays when none is returned); null on any failure.</summary>
    public static Task<OAuth2Tokens?> TryRefreshAsync(string refreshToken, JsonObject cfg, CancellationToken ct)
    {
        return TryRefreshAsync(JiraAuthBaseUrl() + "/oauth/token", cfg.JiraClientId ?? string.Empty, refreshToken, refreshToken, ct);
    }

    /// <summary>New Microsoft Graph tokens for a refresh token; null on any failure.</summary>
    public static Task<OAuth2Tokens?> TryRefreshMicrosoftAsync(string refreshToken, CancellationToken ct)
    {
        return TryRefreshAsync(MicrosoftAuthority() + "/oauth2/v2.0/token", MicrosoftClientId(), refreshToken, null, ct);
    }

    public static Task<OAuth2Tokens> AcquireMicrosoftPairAsync(CancellationToken ct)
    {
        return AcquireAsync(
            MicrosoftAuthority() + "/oauth2/v2.0/authorize",
            MicrosoftAuthority() + "/oauth2/v2.0/token",
            MicrosoftClientId(),
            MicrosoftScope,
            new Dictionary<string, string>(),
            ct);
    }

    private static string JiraAuthBaseUrl() =>
        (AppConfig.GetConfigValue("JiraAuthBaseUrl") ?? DefaultJiraAuthBaseUrl).TrimEnd('/');

    private static string MicrosoftAuthority() =>
        (AppConfig.GetConfigValue("MicrosoftAuthority") ?? DefaultMicrosoftAuthority).TrimEnd('/');

    private static string MicrosoftClientId()
    {
        var id = AppConfig.GetConfigValue(AppConfigKeys.MicrosoftClientId);
        if (string.IsNullOrEmpty(id) || id == AppConfig.CredentialStoreSecretPlaceholder)
        {
            throw new InvalidOperationException("Microsoft client id is not set. Edit config.json via the plugin, then clear plugin cache.");
        }

        return id;
    }

    private static async Task<OAuth2Tokens> AcquireAsync(
        string authorizeEndpoint,
        string tokenEndpoint,
        string clientId,
        string scope,
        Dictionary<string, string> extra,
        CancellationToken ct)
    {
        if (Environment.GetEnvironmentVariable(AppConfigKeys.MagicDorvozaNoBrowserLoginEnv) == "1")
        {
            throw new InvalidOperationException(
                $"Browser login is turned off ({AppConfigKeys.MagicDorvozaNoBrowserLoginEnv}=1). Run the interactive login from your own terminal.");
        }

        var verifier = Base64Url(RandomNumberGenerator.GetBytes(32));
        var challenge = Base64Url(SHA256.HashData(System.Text.Encoding.ASCII.GetBytes(verifier)));
        var state = Base64Url(RandomNumberGenerator.GetBytes(16));
        var redirectUri = $"http://127.0.0.1:{FreePort()}/callback";

        using var listener = new LoopbackHttpListener(new Uri(redirectUri));
        var query = new Dictionary<string, string>(extra)
        {
            ["client_id"] = clientId,
            ["response_type"] = "code",
            ["redirect_uri"] = redirectUri,
            ["scope"] = scope,
            ["state"] = state,
            ["code_challenge"] = challenge,
            ["code_challenge_method"] = "S256"
        };
        var url = authorizeEndpoint + "?" + string.Join("&",
            query.Select(kv => $"{Uri.EscapeDataString(kv.Key)}={Uri.EscapeDataString(kv.Value)}"));
        IdentityBrowser.Launcher?.Invoke(url, nameof(AcquireAsync));

        using var timeout = CancellationTokenSource.CreateLinkedTokenSource(ct);
        timeout.CancelAfter(BrowserTimeout);
        var callback = await listener.WaitForRedirectAsync(timeout.Token).ConfigureAwait(false);
        var reply = Microsoft.AspNetCore.WebUtilities.QueryHelpers.ParseQuery(callback.Query);
        if (reply.TryGetValue("error", out var error))
        {
            throw new InvalidOperationException($"Authorization failed: {error} {reply.GetValueOrDefault("error_description")}".TrimEnd());
        }

        if (reply.GetValueOrDefault("state").ToString() != state || !reply.TryGetValue("code", out var code))
        {
            throw new InvalidOperationException("Authorization reply did not match the request (state or code).");
        }

        using var response = await Http.PostAsync(tokenEndpoint, new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["grant_type"] = "authorization_code",
            ["client_id"] = clientId,
            ["code"] = code.ToString(),
            ["redirect_uri"] = redirectUri,
            ["code_verifier"] = verifier
        }), ct).ConfigureAwait(false);
        var body = await response.Content.ReadAsStringAsync(ct).ConfigureAwait(false);
        if (!response.IsSuccessStatusCode)
        {
            throw new InvalidOperationException($"Token exchange failed ({(int)response.StatusCode}): {body}");
        }

        return ReadTokens(body, null) ?? throw new InvalidOperationException("Token exchange returned no access_token.");
    }

    private static async Task<OAuth2Tokens?> TryRefreshAsync(
        string tokenEndpoint,
        string clientId,
        string refreshToken,
        string? keptRefreshToken,
        CancellationToken ct)
    {
        try
        {
            using var response = await Http.PostAsync(tokenEndpoint, new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["grant_type"] = "refresh_token",
                ["client_id"] = clientId,
                ["refresh_token"] = refreshToken
            }), ct).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
            {
                return null;
            }

            return ReadTokens(await response.Content.ReadAsStringAsync(ct).ConfigureAwait(false), keptRefreshToken);
        }
        catch (Exception ex) when (ex is HttpRequestException or JsonException or InvalidOperationException or
                                       TaskCanceledException)
        {
            _ = ex;
            return null;
        }
    }

    /// <summary>Token endpoint reply; the expiry is now + <c>expires_in</c>, as an ISO 8601 UTC string.</summary>
    private static OAuth2Tokens? ReadTokens(string body, string? keptRefreshToken)
    {
        var json = JsonNode.Parse(body);
        var access = json?["access_token"]?.ToString();
        if (string.IsNullOrEmpty(access))
        {
            return null;
        }

        var refresh = json!["refresh_token"]?.ToString();
        var expiresIn = json["expires_in"] is JsonValue v && v.TryGetValue<long>(out var seconds) ? seconds : (long?)null;
        return new OAuth2Tokens(
            access,
            string.IsNullOrEmpty(refresh) ? keptRefreshToken : refresh,
            expiresIn is null
                ? null
                : DateTimeOffset.UtcNow.AddSeconds(expiresIn.Value).ToString("O", CultureInfo.InvariantCulture));
    }

    private static string Base64Url(byte[] bytes) =>
        Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');

    private static int FreePort()
    {
        using var socket = new TcpListener(IPAddress.Loopback, 0);
        socket.Start();
        return ((IPEndPoint)socket.LocalEndpoint).Port;
    }
}
