/*
 * Tracks the client's sign-in state through the auth endpoints behind the injected HttpClient, and
 * runs the OIDC browser flow through OidcClient. LoginAsync opens the system browser and sends the
 * resulting access token to /auth/login to get a session. It then caches the user's name and email
 * on disk and pushes profile data to /auth/sync-user. TryRestoreSessionAsync and
 * CheckAuthenticatedAsync reuse that session later, and the restore falls back to the disk cache
 * when the service cannot be reached. Every state change goes through the two SetAuthState
 * overloads, which raise AuthChanged only when State changes.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Text.Json;
using Duende.IdentityModel;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;

namespace DorvoZa.UI.Client.Services;

public partial class AuthService(HttpClient httpClient)
{
    #region Fields

    #region static

    /// <summary>
    /// Indented output keeps the identity cache readable on disk; these options are used only when
    /// auth.json is written.
    /// </summary>
    private static readonly JsonSerializerOptions CacheJsonOptions = new() { WriteIndented = true };
    private static readonly string LocalAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
    private static readonly string CacheDir = Path.Combine(LocalAppData, "DorvoZa");
    /// <summary>
    /// The cache file is &lt;LocalApplicationData&gt;/DorvoZa/auth.json, so each OS user account
    /// has its own.
    /// </summary>
    private static readonly string CachePath = Path.Combine(CacheDir, "auth.json");
    #endregion

    /// <summary>
    /// Each LoginAsync call builds a new client here, and LogoutAsync reuses it; LogoutAsync builds
    /// its own only when no login has happened in this instance.
    /// </summary>
    private OidcClient? _oidcClient;
    /// <summary>
    /// Holds the identity read back from the cache file by TryRestoreSessionAsync; it is shown only
    /// when the auth service is unreachable.
    /// </summary>
    private string? _cachedDisplayName;
    private string? _cachedEmail;
    /// <summary>
    /// Set true only when TryRestoreSessionAsync reads a cache record with HasData.
    /// UpdateCacheIdentity can clear it but never sets it, so a login in this instance does not by
    /// itself enable the offline fallback.
    /// </summary>
    private bool _hasCachedIdentity;
    #endregion

    #region Methods

    #region static

    /// <summary>
    /// Runs once before the type is first used, so the cache folder exists before any read or write
    /// of auth.json.
    /// </summary>
    static AuthService()
    {
        var dir = Path.GetDirectoryName(CachePath)!;
        if (!Directory.Exists(dir))
            Directory.CreateDirectory(dir);
        // Access rules are applied on Windows only; on other systems the folder keeps the
        // permissions it was created with.
        if (!OperatingSystem.IsWindows())
            return;
        var info = new DirectoryInfo(dir);
        try
        {
            var security = info.GetAccessControl();
            // Marks the folder as protected and drops the inherited rules, so only the rules set
            // below apply.
            security.SetAccessRuleProtection(true, false);
            var userInfo = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile));
            // The folder gets the same owner as the user's profile directory.
            security.SetOwner(userInfo.GetAccessControl().GetOwner(typeof(System.Security.Principal.NTAccount))!);
            // ResetAccessRule replaces any existing rules for Everyone with one Read grant that
            // flows to files and subfolders.
            security.ResetAccessRule(new System.Security.AccessControl.FileSystemAccessRule("Everyone", System.Security.AccessControl.FileSystemRights.Read, System.Security.AccessControl.InheritanceFlags.ObjectInherit | System.Security.AccessControl.InheritanceFlags.ContainerInherit, System.Security.AccessControl.PropagationFlags.None, System.Security.AccessControl.AccessControlType.Allow));
            info.SetAccessControl(security);
        }
        catch (Exception e)
        {
            // A failure to apply the rules is only written to debug output; the folder still
            // exists and type initialization carries on.
            Debug.WriteLine("Path: " + CachePath);
            Debug.WriteLine("Exception message: " + e.Message);
            Debug.WriteLine("Exception stack:\n" + e.StackTrace);
            Debug.WriteLine("Inner exception message: " + e.InnerException?.Message);
        }
    }

    #endregion

    /// <summary>
    /// Raised after State changes, never when a call leaves State as it was.
    /// </summary>
    public event Action? AuthChanged;

    /// <summary>
    /// Sent as the RememberMe body field to /auth/login and /auth/restore.
    /// </summary>
    public bool RememberMe { get; set; } = true;
    public AuthState State { get; private set; } = AuthState.Unknown;

    public string? DisplayName { get; private set; }

    public string? Email { get; private set; }

    /// <summary>
    /// Returns true only when the service reports an authenticated session while State was not
    /// already SignedIn, so callers can react to a fresh sign-in; repeat polls of a signed-in
    /// session return false.
    /// </summary>
    public async Task<bool> CheckAuthenticatedAsync()
    {
        // No request is made while State is SignedOut or NoConnection.
        if (State is AuthState.SignedOut or AuthState.NoConnection)
            return false;
        try
        {
            var resp = await httpClient.GetAsync("/auth/status");
            if (!resp.IsSuccessStatusCode)
            {
                // On an error reply or an exception the answer depends only on the current State:
                // true while Checking, otherwise false, and State is left unchanged.
                return State == AuthState.Checking;
            }

            var data = await resp.Content.ReadFromJsonAsync(CasingJsonContext.Default.AuthStateResponse);
            // Computed before SetAuthState, because that call can change State and the comparison
            // needs the old value.
            var now = data?.Authenticated == true && State != AuthState.SignedIn;
            SetAuthState(data);
            return now;
        }
        catch
        {
            return State == AuthState.Checking;
        }
    }

    /// <summary>
    /// Loads the disk cache first so the offline fallback has it, then asks the service to restore
    /// the cookie session. Returns whether the user ends up treated as signed in.
    /// </summary>
    public async Task<bool> TryRestoreSessionAsync()
    {
        try
        {
            if (File.Exists(CachePath))
            {
                var json = await File.ReadAllTextAsync(CachePath);
                // A corrupt file throws JsonException here, which goes to the general catch below,
                // not the HttpRequestException branch.
                var cached = JsonSerializer.Deserialize(json, CasingJsonContext.Default.AuthStateCache);
                if (cached is { HasData: true })
                {
                    _cachedDisplayName = cached.DisplayName;
                    _cachedEmail = cached.Email;
                    _hasCachedIdentity = true;
                }
            }
            var resp = await httpClient.PostAsJsonAsync("/auth/restore", new { RememberMe });
            if (!resp.IsSuccessStatusCode)
            {
                // A rejected restore deletes the disk identity as well as signing out.
                UpdateCacheIdentity(null);
                SetAuthState(AuthState.SignedOut);
                return false;
            }

            var data = await resp.Content.ReadFromJsonAsync(CasingJsonContext.Default.AuthStateResponse);
            var signedIn = data?.Authenticated == true;
            if (!signedIn)
            {
                UpdateCacheIdentity(null);
            }
            else
            {
                UpdateCacheIdentity(data);
            }

            SetAuthState(data);
            return signedIn;
        }
        catch (HttpRequestException)
        {
            // When the service is unreachable, a cached identity is treated as signed in (offline
            // use) and its name and email are shown. Without one the state is NoConnection.
            if (_hasCachedIdentity)
                (DisplayName, Email) = (_cachedDisplayName, _cachedEmail);
            SetAuthState(_hasCachedIdentity ? AuthState.SignedIn : AuthState.NoConnection);
            return _hasCachedIdentity;
        }
        catch
        {
            // Other failures keep State, except that it becomes NoConnection when a cached
            // identity exists and the user has not signed out. The return value still reports
            // whether a cached identity was loaded.
            if (_hasCachedIdentity && State != AuthState.SignedOut)
            {
                SetAuthState(AuthState.NoConnection);
            }

            return _hasCachedIdentity;
        }
    }

    /// <summary>
    /// An error reply and an exception both yield null, so callers cannot tell a missing session
    /// from a network fault.
    /// </summary>
    public async Task<string?> TryGetAccessTokenAsync()
    {
        try
        {
            var resp = await httpClient.GetAsync("/auth/token");
            if (!resp.IsSuccessStatusCode)
                return null;
            var data = await resp.Content.ReadFromJsonAsync(CasingJsonContext.Default.TokenResponse);
            return data?.AccessToken;
        }
        catch
        {
            return null;
        }
    }

    public async Task<LoginResult> LoginAsync()
    {
        // The options here match the ones LogoutAsync uses when it has to build its own client.
        _oidcClient = new OidcClient(new OidcClientOptions()
        {
            Authority = AppConstants.Authority,
            ClientId = AppConstants.OidcClientId,
            RedirectUri = AppConstants.RedirectUri,
            Scope = AppConstants.Scopes,
            Browser = new SystemWebAuthBrowser(),
            PostLogoutRedirectUri = AppConstants.RedirectUri
        });
        var result = await _oidcClient.LoginAsync(new LoginRequest());
        // A failed browser flow throws before any request reaches the service, leaving State and
        // the cache untouched.
        if (result.IsError)
            throw new AuthException($"Login failed: {result.Error}");
        // The local session cookie is requested only after the browser flow succeeds, with the
        // access token as the signed-in user. A non-success reply throws out of LoginAsync.
        httpClient.DefaultRequestHeaders.Authorization = new("Bearer", result.AccessToken);
        // The bearer header set above stays in the HttpClient's defaults, so every later request
        // through this client carries this access token.
        var resp = await httpClient.PostAsJsonAsync("/auth/login", new { RememberMe });
        resp.EnsureSuccessStatusCode();
        var raw = await resp.Content.ReadFromJsonAsync(CasingJsonContext.Default.AuthStateResponse);
        // The cache file is written before SetAuthState, so a write failure throws out of
        // LoginAsync before State changes.
        UpdateCacheIdentity(raw);
        SetAuthState(raw);
        // Profile sync runs after State is set and swallows its own errors, so it cannot undo a
        // successful login.
        await SyncUserAsync(raw);
        // State here is the value after SetAuthState, which is Unknown if State was SignedOut or
        // Checking before the login.
        return new()
        {
            UserInfo = result.User,
            State = State,
            RememberMe = RememberMe,
        };
    }

    /// <summary>
    /// The identity-provider logout runs first. If it reports an error, AuthException is thrown and
    /// the local session, cache and State stay as they were.
    /// </summary>
    public async Task LogoutAsync()
    {
        if (_oidcClient is null)
        {
            _oidcClient = new OidcClient(new OidcClientOptions()
            {
                Authority = AppConstants.Authority,
                ClientId = AppConstants.OidcClientId,
                RedirectUri = AppConstants.RedirectUri,
                Scope = AppConstants.Scopes,
                Browser = new SystemWebAuthBrowser(),
                    PostLogoutRedirectUri = AppConstants.RedirectUri
            });
        }
        var logout = await _oidcClient.LogoutAsync(new LogoutRequest());
        if (logout.IsError)
            throw new AuthException($"Logout failed: {logout.Error}");
        // The reply from /auth/logout is not read; the cache and State are cleared either way.
        await httpClient.PostAsync("/auth/logout", null);
        UpdateCacheIdentity(null);
        SetAuthState(AuthState.SignedOut);
    }

    private void SetAuthState(AuthState state)
    {
        var old = State;
        State = state;
        if (old != state)
        {
            AuthChanged?.Invoke();
        }
    }

    /// <summary>
    /// Maps a service reply onto State. Traces: null gives Unknown; authenticated while SignedIn
    /// keeps SignedIn and refreshes name and email; authenticated while SignedOut or Checking gives
    /// Unknown; authenticated while Unknown or NoConnection gives SignedIn; unauthenticated gives
    /// SignedOut and copies the reply's name and email.
    /// </summary>
    private void SetAuthState(AuthStateResponse? raw)
    {
        var old = State;
        if (raw is null)
        {
            State = AuthState.Unknown;
        }
        else
        {
            // auth is true only when the reply is authenticated and State is not yet SignedIn,
            // that is, a possible move into signed in.
            var auth = State != AuthState.SignedIn && raw.Authenticated;
            if (!auth)
            {
                DisplayName = raw.DisplayName;
                Email = raw.Email;
                State = raw.Authenticated ? AuthState.SignedIn : AuthState.SignedOut;
            }
            else
            {
                // The pattern binds as State is (SignedOut or Checking), so this is true for those
                // two states only.
                var truthy = raw.Authenticated && State is AuthState.SignedOut or AuthState.Checking;
                if (truthy)
                {
                    State = AuthState.Unknown;
                }
                else
                {
                    DisplayName = raw.DisplayName;
                    Email = raw.Email;
                    State = AuthState.SignedIn;
                }
            }
        }

        if (old != State)
        {
            AuthChanged?.Invoke();
        }
    }

    /// <summary>
    /// Sub becomes an empty string when the reply has none, and the reply from /auth/sync-user is
    /// not read.
    /// </summary>
    private async Task SyncUserAsync(AuthStateResponse? raw)
    {
        try
        {
            if (raw is not { Authenticated: true,  })
                return;
            var sync = new
            {
                Sub = raw.Sub ?? "", // Keycloak user ID
                raw.Email,
                raw.DisplayName,
                raw.FirstName,
                raw.LastName,
                raw.PhoneNumber
            };
            await httpClient.PostAsJsonAsync("/auth/sync-user", sync);
        }
        catch
        {
            // Best-effort — don't let sync errors break the login flow
        }
    }

    private void UpdateCacheIdentity(AuthStateResponse? raw)
    {
        // A null or unauthenticated response clears the cached identity and deletes the cache
        // file. Otherwise the public name and email are updated and written to the cache file.
        var none = raw is not { Authenticated: true };
        if (none)
        {
            _hasCachedIdentity = false;
            _cachedDisplayName = null;
            _cachedEmail = null;
            TryDeleteCache();
            return;
        }

        // Only the public DisplayName and Email change here; setting State is left to the caller's
        // SetAuthState.
        DisplayName = raw?.DisplayName;
        Email = raw?.Email;
        // Write errors are not caught, so they reach LoginAsync or TryRestoreSessionAsync.
        File.WriteAllText(CachePath, JsonSerializer.Serialize(new AuthStateCache { DisplayName = DisplayName, HasData = true, Email = Email }, CacheJsonOptions));
    }

    /// <summary>
    /// Errors are swallowed so that signing out and clearing the identity go on even when the file
    /// cannot be removed.
    /// </summary>
    private void TryDeleteCache()
    {
        try
        {
            if (File.Exists(CachePath))
                File.Delete(CachePath);
        }
        catch
        {
            /* best-effort */
        }
    }

    #endregion

    #region Nested Types

    /// <summary>
    /// Cross-platform system browser that launches the user's default browser for OIDC sign-in.
    /// Starts a local HTTP listener, opens the browser, then intercepts the redirect callback.
    /// </summary>
    private sealed class SystemWebAuthBrowser : IBrowser
    {
        public async Task<BrowserResult> InvokeAsync(BrowserOptions options,
            CancellationToken cancellationToken = default)
        {
            var listener = new HttpListener();
            // The listener is started before the browser opens so that the redirect to
            // AppConstants.LoopbackUri is not missed.
            listener.Prefixes.Add(AppConstants.LoopbackUri);
            try
            {
                listener.Start();
                var url = options.StartUrl;
                // Opens the URL with 'open' on macOS, by shell execution on Windows, and with
                // 'xdg-open' on other systems.
                var startInfo = OperatingSystem.IsMacOS()
                    ? new ProcessStartInfo("open", url)
                    : OperatingSystem.IsWindows()
                        ? new ProcessStartInfo(url) { UseShellExecute = true }
                        : new ProcessStartInfo("xdg-open", url);
                Process.Start(startInfo);
                // Only the first request to the prefix is taken as the callback. Cancellation ends
                // the wait, and the finally block stops the listener in every case.
                var context = await listener.GetContextAsync().WaitAsync(cancellationToken);
                var response = context.Response;
                response.StatusCode = 200;
                response.ContentType = "text/html";
                await response.OutputStream.WriteAsync(
                    "<html><body><h2>Sign-in complete</h2>You can close this tab and return to the application.</body></html>"u8
                        .ToArray(), cancellationToken);
                response.Close();
                return new()
                {
                    Response = $"{options.EndUrl}?{context.Request.RawUrl?.Split('?').ElementAtOrDefault(1) ?? string.Empty}",
                    ResultType = BrowserResultType.Success
                };
            }
            finally { listener.Stop(); }
        }
    }

    /// <summary>
    /// The shape of auth.json. UpdateCacheIdentity sets HasData true in every record it writes, and
    /// TryRestoreSessionAsync checks only that flag before using the name and email.
    /// </summary>
    private sealed record AuthStateCache
    {
        #region Properties

        public string? DisplayName { get; init; }
        public bool HasData { get; init; }
        public string? Email { get; init; }

        #endregion
    }

    #endregion
}
