using System.Net.Http.Json;
using System.Text.Json;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;

namespace DorvoZa.Identity;

/// <summary>
/// OIDC client for the DorvoZa Bubble transaction-processor.
///
/// On login:
///   1. Does OIDC discovery against <c>/.well-known/openid-configuration</c>
///   2. Opens the user's default browser to the Bubble authorize endpoint
///   3. Catches the loopback redirect on the configured port
///   4. Exchanges the code for tokens (PKCE)
///   5. Calls <c>/api/v1/auth/me</c> with the access token to fetch user identity
///   6. Stores the refresh token DPAPI-encrypted so the user stays logged in
/// </summary>
public sealed class BubbleAuthClient : IDisposable
{
    private readonly OidcClientOptions _options;
    private readonly OidcClient        _oidc;
    private readonly HttpClient        _http;
    private readonly CredentialStore   _credentialStore;

    public BubbleAuthClient(
        string? authority      = null,
        string? clientId       = null,
        string? redirectUri    = null)
    {
        authority  ??= "https://app.example";
        clientId   ??= "YOUR_CLIENT_ID";
        redirectUri ??= "http://127.0.0.1:8765/callback";

        // Runs before any client is built, so an http authority for a non-local host throws
        // straight from the constructor.
        InsecureBubbleGuard.Enforce(authority);

        _credentialStore = new CredentialStore();
        _options = new OidcClientOptions
        {
            Authority    = authority.TrimEnd('/'),
            ClientId     = clientId,
            RedirectUri  = redirectUri,
            Scope        = "openid profile email",
            Browser      = new InstalledAppBrowser(),
            // PKCE is the default
        };
        _oidc = new OidcClient(_options);
        _http = new HttpClient { BaseAddress = new Uri(authority.TrimEnd('/')) };
    }

    /// <summary>Returns the stored access token if it's still valid.</summary>
    public async Task<string?> GetStoredAccessTokenAsync(CancellationToken ct = default)
    {
        var creds = await _credentialStore.LoadAsync(ct);
        if (creds?.AccessToken is null || creds.ExpiresAt is null) return null;
        // Treats a token as expired one minute early; a token expiring at 12:00:30 is rejected
        // from 11:59:30 on.
        if (DateTimeOffset.UtcNow >= creds.ExpiresAt.Value.AddMinutes(-1)) return null; // refresh if about to expire
        return creds.AccessToken;
    }

    /// <summary>Kicks off the PKCE sign-in flow. Blocks until user completes the browser flow.</summary>
    public async Task<BubbleUser> LoginAsync(CancellationToken ct = default)
    {
        // Blocks on the loopback listener until the browser redirects or ct is cancelled.
        var result = await _oidc.LoginAsync(new LoginRequest(), ct);
        if (result.IsError)
            throw new InvalidOperationException($"OIDC login failed: {result.Error} — {result.ErrorDescription}");

        // Persist tokens encrypted via DPAPI
        var refreshEnc = Dpapi.Encrypt(result.RefreshToken);
        var creds = new StoredCredentials
        {
            AccessToken     = result.AccessToken,
            RefreshTokenEnc = refreshEnc,
            ExpiresAt       = result.AccessTokenExpiration,
        };
        // Credentials are saved before /auth/me is called, so a failing identity call still leaves
        // the tokens on disk.
        await _credentialStore.SaveAsync(creds, ct);

        // Fetch user identity from Bubble
        return await GetMeAsync(result.AccessToken, ct);
    }

    /// <summary>Calls /api/v1/auth/me with the access token.</summary>
    public async Task<BubbleUser> GetMeAsync(string accessToken, CancellationToken ct = default)
    {
        using var req = new HttpRequestMessage(HttpMethod.Get, "/api/v1/auth/me");
        req.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", accessToken);
        using var res = await _http.SendAsync(req, ct);
        res.EnsureSuccessStatusCode();
        var dto = await res.Content.ReadFromJsonAsync<MeResponseDto>(cancellationToken: ct)
            ?? throw new InvalidOperationException("Empty /auth/me response");

        // The null-forgiving operators only silence warnings; missing fields in the response pass
        // through as nulls.
        var me = new BubbleUser(dto.UserId!, dto.Username!, dto.Email!, dto.TuneBackup);
        // These process-wide values are what SecureTransport.ApplyTo adds to every later request.
        SecureTransport.Authorization = accessToken;
        SecureTransport.UserId        = me.UserId;
        SecureTransport.Username      = me.Username;
        return me;
    }

    /// <summary>Wipe local tokens (sign out).</summary>
    public void SignOut()
    {
        // Only the local file and in-memory values are cleared; nothing is revoked with the
        // server.
        _credentialStore.Delete();
        SecureTransport.Authorization = null;
        SecureTransport.UserId        = null;
        SecureTransport.Username      = null;
    }

    public void Dispose() => _http.Dispose();
}

internal sealed class MeResponseDto
{
    public string? UserId   { get; set; }
    public string? Username { get; set; }
    public string? Email    { get; set; }
    public JsonElement TuneBackup { get; set; }
}
