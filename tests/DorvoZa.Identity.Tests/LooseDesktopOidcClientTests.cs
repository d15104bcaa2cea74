using System.Net;
using System.Text.Json;
using DorvoZa.Identity.Configs;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;

namespace DorvoZa.Identity.Tests;

/// <summary>AuthGateway, OAuth profile files, Auth0 password login, AuthenticationClient, OAuthManager's token store.</summary>
public sealed class LooseDesktopOidcClientTests
{
    // ---- AuthGateway / OAuth profile files ----

    [Fact]
    public async Task AuthGateway_builds_the_OIDC_client_from_its_profile_file_beside_the_binaries()
    {
        var dir = Path.Combine(AppContext.BaseDirectory, "ProfilesOAuth", "DorvoZaID");
        Directory.CreateDirectory(dir);
        await File.WriteAllTextAsync(Path.Combine(dir, "DorvoZaID.OAuthProfile.json"),
            """{"authority":"http://127.0.0.1:5999","client_id":"desk","redirect_uri":"http://127.0.0.1:7890/","scope":"openid profile"}""");
        var gateway = new AuthGateway();

        Assert.Equal(["OIDC"], gateway.ServiceProviders());
        var client = await gateway.BuildClient("oidc");
        Assert.Equal(("http://127.0.0.1:5999", "desk", "openid profile"), (client!.Options.Authority, client.Options.ClientId, client.Options.Scope));
        Assert.Null(await gateway.BuildClient("google"));
    }

    [Fact]
    public async Task A_profile_file_holding_null_or_missing_is_an_error()
    {
        var file = Path.GetTempFileName();
        await File.WriteAllTextAsync(file, "null");
        await Assert.ThrowsAsync<InvalidOperationException>(() => OAuthConfigExtensions.FromFilePathAsync(file));
        await Assert.ThrowsAsync<FileNotFoundException>(() => OAuthConfigExtensions.FromFilePathAsync(file + ".missing"));
    }

    // ---- Auth0 resource-owner password login ----

    [Fact]
    public async Task Auth0_login_posts_the_password_grant_with_the_audience_and_returns_the_tokens()
    {
        using var server = new LocalHttpServer((ctx, body) => body.Contains("password=pw")
            ? LocalHttpServer.Reply(ctx, 200, new { access_token = "at-1", token_type = "Bearer", expires_in = 60 })
            : LocalHttpServer.Reply(ctx, 400, new { error = "invalid_grant", error_description = "wrong password" }));
        using var env = new EnvScope(("AUTH0_DOMAIN", server.Url.TrimEnd('/')), ("AUTH0_CLIENT_ID", "cli"), ("AUTH0_AUDIENCE", "api://x"), ("AUTH0_CLIENT_SECRET", null));
        var identity = new Auth0Identity();

        var token = await identity.LoginAsync("ann", "pw");

        Assert.Equal("at-1", token.AccessToken);
        Assert.Equal("/oauth/token", server.Requests[0].Path);
        Assert.Contains("audience=api%3A%2F%2Fx", server.Requests[0].Body);
        Assert.Contains("grant_type=password", server.Requests[0].Body);
        var error = await Assert.ThrowsAsync<InvalidOperationException>(() => identity.LoginAsync("ann", "bad"));
        Assert.Contains("invalid_grant: wrong password", error.Message);
        Assert.Equal("Ann", await identity.ResolveUserIdAsync("Ann"));
    }

    [Fact]
    public async Task Auth0_login_refuses_to_start_without_domain_client_and_audience()
    {
        using var env = new EnvScope(("AUTH0_DOMAIN", "http://127.0.0.1:1"), ("AUTH0_CLIENT_ID", "cli"), ("AUTH0_AUDIENCE", null));
        await Assert.ThrowsAsync<InvalidOperationException>(() => new Auth0Identity().LoginAsync("ann", "pw"));
    }

    // ---- AuthenticationClient ----

    static AuthenticationClient ClientFor(string issuer) => new(new OidcClient(new OidcClientOptions
    {
        Authority = issuer,
        ClientId = "c",
        ProviderInformation = new ProviderInformation { IssuerName = issuer, AuthorizeEndpoint = issuer + "/authorize", TokenEndpoint = issuer + "/token" }
    }));

    [Fact]
    public async Task AuthenticationClient_signs_in_consents_and_logs_out_at_the_issuer()
    {
        using var server = new LocalHttpServer((ctx, _) => LocalHttpServer.Reply(ctx, 200,
            ctx.Request.Url!.AbsolutePath == "/api/signin" ? new { returnUrl = "/connect/authorize/callback?x=1" } : new { }));
        var client = ClientFor(server.Url.TrimEnd('/'));

        var signIn = await client.SignInAsync("ann", "pw");
        var consent = await client.ConsentAsync("n-1", "allow", "127.0.0.1");
        var logout = await client.LogoutAsync("n-1");

        Assert.Equal("/connect/authorize/callback?x=1", signIn.ReturnUrl);
        Assert.Null(consent.ServerError);
        Assert.Null(logout.ServerError);
        Assert.Equal(["/api/signin", "/api/consent", "/api/logout"], server.Requests.Select(r => r.Path));
        Assert.Equal("ann", JsonDocument.Parse(server.Requests[0].Body).RootElement.GetProperty("username").GetString());
        Assert.Equal("n-1", JsonDocument.Parse(server.Requests[1].Body).RootElement.GetProperty("nonce").GetString());
    }

    [Fact]
    public async Task AuthenticationClient_reports_a_refused_consent_and_an_unreachable_server_as_ServerError()
    {
        using var server = new LocalHttpServer((ctx, _) => LocalHttpServer.Reply(ctx, 403, new { }));
        var refused = await ClientFor(server.Url.TrimEnd('/')).ConsentAsync("n", "allow", "127.0.0.1");
        Assert.Equal("StatusCode: Forbidden", refused.ServerError!.Message);

        var down = ClientFor($"http://127.0.0.1:{Paths.FreePort()}");
        Assert.NotNull((await down.SignInAsync("a", "b")).ServerError!.Description);
        Assert.NotNull((await down.LogoutAsync("n")).ServerError!.Description);
    }

    // ---- OAuthManager (stored tokens) ----

    [Fact]
    public async Task OAuthManager_is_logged_in_with_stored_tokens_until_Logout()
    {
        SecureStorageManager.FilePath = Path.Combine(Directory.CreateTempSubdirectory().FullName, "tokens.json");
        var manager = new OAuthManager();
        Assert.False(manager.AlreadyLoggedIn());
        Assert.Null(await manager.GetAccessToken());

        SecureStorageManager.SaveTokens("at", "rt", "ann@example.test", "Ann");
        await manager.LoginIfRequired();   // already logged in: no browser
        Assert.True(manager.AlreadyLoggedIn());
        Assert.Equal("at", await manager.GetAccessToken());
        Assert.Equal(("at", "rt", "Ann", "ann@example.test"), SecureStorageManager.LoadTokens());

        var clientId = SecureStorageManager.GetOrCreateClientId();
        manager.Logout();
        Assert.False(manager.AlreadyLoggedIn());
        Assert.Equal(clientId, SecureStorageManager.GetOrCreateClientId());
    }
}

/// <summary>The loose desktop OIDC clients' browser sign-ins against the provider stand-in; the system browser is a fake xdg-open that follows the redirects.</summary>
[Collection("broker")]
public sealed class LooseDesktopBrowserSignInTests(ProviderFixture provider) : IDisposable
{
    readonly string? _path = Environment.GetEnvironmentVariable("PATH");

    string FakeBrowser()
    {
        var bin = Directory.CreateTempSubdirectory("dorvoza-browser-").FullName;
        File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\n(sleep 1; curl -s -L -o /dev/null \"$1\") >/dev/null 2>&1 &\nexit 0\n");
        File.SetUnixFileMode(Path.Combine(bin, "xdg-open"), UnixFileMode.UserRead | UnixFileMode.UserExecute);
        Environment.SetEnvironmentVariable("PATH", bin + ":" + _path);
        return bin;
    }

    public void Dispose() => Environment.SetEnvironmentVariable("PATH", _path);

    sealed class Settings(string authority) : IConfigurationService
    {
        public Task<OidcClientSettings> GetOidcSettingsAsync(CancellationToken cancellationToken = default) => Task.FromResult(new OidcClientSettings
        {
            Authority = authority, ClientId = "desk", Scope = "openid profile offline_access",
            UserInfoEndpoint = authority + "/userinfo", RevocationEndpoint = authority + "/revoke",
        });
    }

    [Fact]
    public async Task InteractiveIdentityService_signs_in_stores_the_tokens_and_logs_out()
    {
        FakeBrowser();
        var storage = new SecureStorageService(Path.Combine(Directory.CreateTempSubdirectory().FullName, "s.json"));
        using var service = new InteractiveIdentityService(new Settings(provider.Authority), storage);
        var changes = new List<bool>();
        service.AuthenticationStateChanged += (_, signedIn) => changes.Add(signedIn);

        var result = await service.AuthenticateInteractiveAsync(new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token);

        Assert.True(result.IsAuthenticated, result.ErrorMessage);
        Assert.Equal("demo-user", result.User!.Subject);
        Assert.True(await service.IsAuthenticatedAsync());
        Assert.Equal(result.AccessToken, await service.GetAccessTokenAsync());
        Assert.Equal("demo-user", (await service.GetUserAsync())!.Subject);
        Assert.NotNull(await storage.GetValueAsync("refresh_token"));

        await service.LogoutAsync();   // the stand-in has no revocation endpoint: logged, local sign-out goes on
        Assert.False(await service.IsAuthenticatedAsync());
        Assert.Null(await service.GetUserAsync());
        Assert.Equal([true, false], changes);
    }

    [Fact]
    public async Task InteractiveIdentityService_refuses_invalid_settings_without_a_browser()
    {
        var storage = new SecureStorageService(Path.Combine(Directory.CreateTempSubdirectory().FullName, "s.json"));
        using var service = new InteractiveIdentityService(new Settings("not a url"), storage);
        var result = await service.AuthenticateInteractiveAsync();
        Assert.False(result.IsAuthenticated);
        Assert.Equal("OIDC-Konfiguration ist ungültig", result.ErrorMessage);
    }

    [Fact]
    public async Task NativeAuthenticator_signs_in_through_its_loopback_listener_then_refreshes_and_reads_the_user()
    {
        FakeBrowser();
        Constants.Authority = provider.Authority;
        var authenticator = new NativeAuthenticator();

        var login = await authenticator.Authenticate().WaitAsync(TimeSpan.FromSeconds(30));

        Assert.False(login.IsError, login.Error);
        Assert.Equal("demo-user", login.Result!.User.FindFirst("sub")!.Value);
        var refresh = await authenticator.TokenRefresh(login.Result.RefreshToken);
        Assert.False(refresh.IsError, refresh.Result.Error);
        var user = await authenticator.GetCurrentUser(refresh.Result.AccessToken);
        Assert.False(user!.IsError);
        Assert.Null(await authenticator.VerifyCallback(new AuthCallback { Error = "access_denied" }));
    }

    [Fact]
    public async Task Validator_logs_in_with_the_callers_browser_and_discovers_the_provider()
    {
        using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        var login = await Validator.AzureLogin(provider.Authority, "desk", "", "http://127.0.0.1:1042/redirect/", "openid profile", null,
            (_, _) => { },
            async options =>
            {
                var reply = await http.GetAsync(options.StartUrl);
                return new BrowserResult { ResultType = BrowserResultType.Success, Response = reply.Headers.Location!.ToString() };
            });

        Assert.False(login.Login.IsError, login.Login.Error);
        Assert.Equal(provider.Authority, login.OriginRequest.Authority);
        var config = await new Validator("http://127.0.0.1:1042/redirect/", login).Discover(provider.Authority);
        Assert.Equal(provider.Authority + "/token", config.TokenEndpoint);
    }

    [Fact]
    public async Task CrossPlatformSignInBrowser_returns_once_the_app_signals_the_sign_in()
    {
        FakeBrowser();
        using var listener = new LocalHttpServer((ctx, _) => LocalHttpServer.Reply(ctx, 200, new { }));
        var service = FacadeIOC.AuthenticationService = new BrowserAuthenticationService();
        var invoke = Task.Run(() => new CrossPlatformSignInBrowser().InvokeAsync(new BrowserOptions(listener.Url + "start", listener.Url + "signin-oidc?x=1")));
        await Task.Delay(300);
        Assert.False(invoke.IsCompleted);

        service.SigninResponse = new DorvoZa.Identity.Models.SignInResponse { ReturnUrl = "?code=c1&state=s1" };
        service.SigninWaitHandle.Set();
        var result = await invoke.WaitAsync(TimeSpan.FromSeconds(10));

        Assert.Equal(BrowserResultType.Success, result.ResultType);
        Assert.Equal(listener.Url + "signin-oidc?code=c1&state=s1", result.Response);
        Assert.True(service.LogoutWaitHandle.WaitOne(0));
        Assert.Contains(listener.Requests, r => r.Path == "/signin-oidc");

        var abandoned = new BrowserOptions(listener.Url + "start", listener.Url + "signin-oidc") { Timeout = TimeSpan.FromMilliseconds(300) };
        Assert.Equal(BrowserResultType.Timeout, (await new CrossPlatformSignInBrowser().InvokeAsync(abandoned).WaitAsync(TimeSpan.FromSeconds(10))).ResultType);
        using var cancel = new CancellationTokenSource(300);
        Assert.Equal(BrowserResultType.UserCancel, (await new CrossPlatformSignInBrowser().InvokeAsync(new BrowserOptions(listener.Url + "start", listener.Url + "signin-oidc"), cancel.Token).WaitAsync(TimeSpan.FromSeconds(10))).ResultType);
    }

    [Fact]
    public async Task Validator_throws_the_browser_error()
    {
        var error = await Assert.ThrowsAsync<Exception>(() => Validator.AzureLogin(provider.Authority, "desk", "", "http://127.0.0.1:1042/redirect/", "openid", null,
            (_, _) => { }, _ => Task.FromResult(new BrowserResult { ResultType = BrowserResultType.UserCancel, Error = "closed" })));
        Assert.Equal("closed", error.Message);
    }
}

sealed class EnvScope : IDisposable
{
    readonly (string Name, string? Old)[] _old;

    public EnvScope(params (string Name, string? Value)[] values)
    {
        _old = values.Select(v => (v.Name, Environment.GetEnvironmentVariable(v.Name))).ToArray();
        foreach (var (name, value) in values) Environment.SetEnvironmentVariable(name, value);
    }

    public void Dispose()
    {
        foreach (var (name, old) in _old) Environment.SetEnvironmentVariable(name, old);
    }
}
