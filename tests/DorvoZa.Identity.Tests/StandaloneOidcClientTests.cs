using System.Collections.Concurrent;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Web;
using AuthServer.ClientBootstrap;
using BravoNo.Identity.Server;
using BravoNo.Identity.Server.Encryption;
using DorvoZa.Core.Identity;
using DorvoZa.Service.Identity.Login;
using DorvoZaAuthService;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;
using EmbedIO;
using Gardedor.CS.Machine.Integrations.Configuration.Identity.Model;
using Gardedor.CS.Machine.Integrations.Identity.Model;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using RenreRia;
using SyriRix.Api.Services;
using GardedorIdentity = Gardedor.CS.Machine.Integrations.Identity.IdentityService;
using GardedorImplementation = Gardedor.CS.Machine.Integrations.Identity.Implementation.IdentityService;

namespace DorvoZa.Identity.Tests;

/// <summary>
/// The stand-alone OIDC clients. Each signs in at the provider stand-in (stubs/OidcProvider) or at
/// <see cref="LocalProvider"/>, an OpenID provider on 127.0.0.1 that also answers the extra routes some
/// clients call (at_hash, e-mail claims, end session, client credentials, userinfo, validate-extend).
/// The system browser is a fake xdg-open that hands the URL to the test, which follows it.
/// </summary>
[Collection("broker")]
public class StandaloneOidcClientTests(ProviderFixture provider)
{
    // ---- BravoNo: loopback callback handler + OidcClient ----

    [Fact]
    public async Task BravoNo_authorize_signs_in_through_the_loopback_callback()
    {
        var redirect = $"http://127.0.0.1:{Paths.FreePort()}/callback";
        var client = new OidcClient(new OidcClientOptions { Authority = provider.Authority, ClientId = "bravono", Scope = "openid", RedirectUri = redirect });
        var logger = new UrlLogger<BravoNo.Identity.Server.IdentityServer>();
        var server = new BravoNo.Identity.Server.IdentityServer(new AuthorizationCallbackHandler(NullLogger<AuthorizationCallbackHandler>.Instance), client, logger);

        var authorize = server.AuthorizeAsync();
        var url = await logger.Url.Task;
        await WaitListeningAsync(redirect);
        await FollowAsync(url);
        var result = await authorize;

        Assert.False(result!.IsError, result.Error);
        Assert.Equal("demo-user", result.User.FindFirst("sub")!.Value);
    }

    [Fact]
    public async Task BravoNo_authorize_reports_the_error_the_provider_sends()
    {
        var redirect = $"http://127.0.0.1:{Paths.FreePort()}/callback";
        var client = new OidcClient(new OidcClientOptions { Authority = provider.Authority, ClientId = "bravono", Scope = "openid", RedirectUri = redirect });
        var logger = new UrlLogger<BravoNo.Identity.Server.IdentityServer>();
        var server = new BravoNo.Identity.Server.IdentityServer(new AuthorizationCallbackHandler(NullLogger<AuthorizationCallbackHandler>.Instance), client, logger);

        var authorize = server.AuthorizeAsync();
        await logger.Url.Task;
        await WaitListeningAsync(redirect);
        await new HttpClient().GetAsync(redirect + "?error=access_denied");
        var result = await authorize;

        Assert.True(result!.IsError);
        Assert.Equal("access_denied", result.Error);
    }

    [Fact]
    public void BravoNo_xor_encryptor_round_trips_and_hides_the_text()
    {
        var xor = new XorEncryptor("k3y-é");
        var sealedText = xor.Encrypt("refresh-token-123");
        Assert.NotEqual(Convert.ToBase64String(Encoding.UTF8.GetBytes("refresh-token-123")), sealedText);
        Assert.Equal("refresh-token-123", xor.Decrypt(sealedText));
        Assert.NotEqual("refresh-token-123", new XorEncryptor("other").Decrypt(sealedText));
    }

    // ---- AuthServer OidcBootstrapper (HttpListenerBrowser on localhost:7891) ----

    [Fact]
    public async Task Bootstrapper_signs_in_and_gets_a_token_through_the_system_browser()
    {
        using var browser = new SystemBrowserOnPath();
        var bootstrapper = new OidcBootstrapper(provider.Authority);

        var signIn = bootstrapper.SignInAsync();
        await FollowAsync(await browser.NextUrlAsync(signIn));
        await signIn;
        Assert.Equal(3, (await bootstrapper.GetAccessTokenAsync().WaitAsync(TimeSpan.FromSeconds(5))).Split('.').Length);

        var token = bootstrapper.GetTokenAsync();
        await FollowAsync(await browser.NextUrlAsync(token));
        Assert.Equal(3, (await token).Split('.').Length);
    }

    [Fact]
    public async Task Bootstrapper_sign_in_throws_when_the_provider_refuses()
    {
        using var browser = new SystemBrowserOnPath();
        await using var local = new LocalProvider { RefuseLogin = true };
        var bootstrapper = new OidcBootstrapper(local.Authority);

        var signIn = bootstrapper.SignInAsync();
        await FollowAsync(await browser.NextUrlAsync(signIn));
        var error = await Assert.ThrowsAsync<Exception>(() => signIn);
        Assert.Contains("Login Failed: access_denied", error.Message);
    }

    [Fact]
    public async Task Bootstrapper_sign_out_opens_the_end_session_page()
    {
        using var browser = new SystemBrowserOnPath();
        await using var local = new LocalProvider();
        var signOut = new OidcBootstrapper(local.Authority).SignOutAsync();
        Assert.StartsWith($"{local.Authority}/endsession", await browser.NextUrlAsync(signOut));
        await signOut;
    }

    // ---- global AuthenticationService + JwtManager ----

    [Fact]
    public async Task AuthenticationService_login_saves_the_tokens_and_logout_clears_them()
    {
        using var browser = new SystemBrowserOnPath();
        var dir = Directory.CreateTempSubdirectory("jwt-").FullName;
        var jwt = new JwtManager(dir);
        var service = NewAuthenticationService(provider.Authority, jwt);

        var login = service.LoginAsync();
        await FollowAsync(await browser.NextUrlAsync(login));
        Assert.True(await login);

        var saved = (await jwt.LoadTokensAsync())!.Value;
        Assert.Equal("demo-user", new JsonWebToken(saved.GetProperty("AccessToken").GetString()).Subject);
        Assert.Equal("demo-user", new JsonWebToken(saved.GetProperty("IdentityToken").GetString()).Subject);
        Assert.NotEmpty(saved.GetProperty("RefreshToken").GetString()!);
        service.Logout();
        Assert.Null(await jwt.LoadTokensAsync());
    }

    [Fact]
    public async Task AuthenticationService_login_refused_saves_nothing()
    {
        using var browser = new SystemBrowserOnPath();
        await using var local = new LocalProvider { RefuseLogin = true };
        var jwt = new JwtManager(Directory.CreateTempSubdirectory("jwt-").FullName);
        var service = NewAuthenticationService(local.Authority, jwt);

        var login = service.LoginAsync();
        await FollowAsync(await browser.NextUrlAsync(login));
        Assert.False(await login);
        Assert.Null(await jwt.LoadTokensAsync());
    }

    [Fact]
    public async Task AuthenticationService_registers_the_e_mail_read_from_the_console()
    {
        await using var local = new LocalProvider();
        var service = NewAuthenticationService(local.Authority, new JwtManager());
        var stdin = Console.In;
        Console.SetIn(new StringReader("ann@example.org\n"));
        try
        {
            Assert.True(await service.Auth0Register("p/w"));
            Assert.False(await service.Auth0Register("wrong"));
        }
        finally { Console.SetIn(stdin); }
        Assert.Contains(local.Requests, r => r.Path == "/signin-on-windows/ann%40example.org/p%2Fw");
    }

    static global::AuthenticationService NewAuthenticationService(string authority, JwtManager jwt)
    {
        Auth0.AuthSecrets.AUTH0_REALM_URL = authority;
        Auth0.AuthSecrets.AUTH0_CLIENT_ID = "auth0-client";
        // DefaultSystemBrowser takes the redirect on 127.0.0.1:45000/sso/.
        return new global::AuthenticationService(new HttpClient(), jwt, new HttpListener(), new Uri("http://127.0.0.1:45000/sso/callback"));
    }

    // ---- DorvoZa.Core.Identity RemoteIdentityProvider (127.0.0.1:43002) ----

    [Fact]
    public async Task Remote_provider_login_reads_the_profile_and_takes_tokens_from_a_refresh()
    {
        using var browser = new SystemBrowserOnPath();
        await using var local = new LocalProvider();
        var remote = new RemoteIdentityProvider(local.Authority, "core", ["openid", "profile", "email", "offline_access"]);

        var login = remote.TryLogin();
        await FollowAsync(await browser.NextUrlAsync(login));
        Assert.True(await login);

        Assert.Equal(new("Ann Example", "ann", "ann@example.org"), remote.Principal);
        Assert.Equal(local.LastAccessToken, remote.AccessToken);   // the refresh's, not the login's
        Assert.Equal("refresh_token", local.Grants.Last());
        Assert.True(remote.ExpiresAt > DateTimeOffset.UtcNow);
    }

    [Fact]
    public async Task Remote_provider_login_refused_keeps_the_old_profile()
    {
        using var browser = new SystemBrowserOnPath();
        await using var local = new LocalProvider { RefuseLogin = true };
        var remote = new RemoteIdentityProvider(local.Authority, "core", ["openid"]);

        var login = remote.TryLogin();
        await FollowAsync(await browser.NextUrlAsync(login));
        Assert.False(await login);
        Assert.Null(remote.Principal);
        Assert.Null(remote.AccessToken);
    }

    // ---- Gardedor machine client ----

    [Fact]
    public async Task Gardedor_authorization_signs_in_at_the_provider_and_its_server_answers_for_the_cached_user()
    {
        using var browser = new SystemBrowserOnPath();
        await using var server = new LocalProvider();
        IdentitySettings.Server = server.Authority;
        File.Delete(CachePath);
        var service = new GardedorIdentity(GardedorSettings(provider.Authority));

        var login = service.Authorization();
        await PlayGardedorLoginPageAsync(await browser.NextUrlAsync(login));
        Assert.True(await login);

        var cache = LocalCache.Load()!;
        Assert.Equal(("demo-user", "demo-user", "demo-user"), (cache.UserName, cache.UserID, new JsonWebToken(cache.AccessToken).Subject));
        server.Accept(cache.AccessToken);   // the Gardedor server knows the provider's tokens
        var info = await GardedorIdentity.UserInfo();
        Assert.Equal(("ann-sub", "+100", "ann"), (info.Sub, info.PhoneNumber, info.PreferredUsername));
        Assert.True(await service.Validate());
    }

    [Fact]
    public async Task Gardedor_implementation_copy_signs_in_the_same_way()
    {
        using var browser = new SystemBrowserOnPath();
        File.Delete(CachePath);
        var service = new GardedorImplementation(GardedorSettings(provider.Authority));

        var login = service.Authorization();
        await PlayGardedorLoginPageAsync(await browser.NextUrlAsync(login));
        Assert.True(await login);
        Assert.Equal(("demo-user", "demo-user"), (LocalCache.Load()!.UserName, LocalCache.Load()!.UserID));
    }

    [Fact]
    public async Task Gardedor_authorization_fails_when_the_provider_refuses()
    {
        using var browser = new SystemBrowserOnPath();
        await using var local = new LocalProvider { RefuseLogin = true };
        File.Delete(CachePath);
        var login = new GardedorIdentity(GardedorSettings(local.Authority)).Authorization();
        await PlayGardedorLoginPageAsync(await browser.NextUrlAsync(login));
        Assert.False(await login);
        Assert.Null(LocalCache.Load());

        // a browser that never comes back ends at the login's timeout
        var abandoned = new Gardedor.CS.Machine.Integrations.Identity.DefaultBrowser().InvokeAsync(new BrowserOptions($"{local.Authority}/authorize", $"http://127.0.0.1:{Paths.FreePort()}/callback") { Timeout = TimeSpan.FromMilliseconds(200) });
        await browser.NextUrlAsync(abandoned);
        Assert.Same(abandoned, await Task.WhenAny(abandoned, Task.Delay(10_000)));
        await Assert.ThrowsAsync<TimeoutException>(() => abandoned);
    }

    [Fact]
    public async Task Gardedor_userinfo_and_validate_refuse_without_a_cached_token_the_server_knows()
    {
        await using var local = new LocalProvider();
        IdentitySettings.Server = local.Authority;
        File.Delete(CachePath);
        Assert.Null(await GardedorIdentity.UserInfo());
        Assert.False(await new GardedorIdentity(GardedorSettings(local.Authority)).Validate());

        new LocalCache { AccessToken = "revoked" }.Save();
        Assert.Null(await GardedorIdentity.UserInfo());
        Assert.False(await new GardedorIdentity(GardedorSettings(local.Authority)).Validate());
        File.Delete(CachePath);
    }

    static string CachePath => Path.Combine(AppContext.BaseDirectory, "identity.cache.json");

    static IdentitySettings GardedorSettings(string authority) => new()
    {
        OIDC = new() { Authority = authority, ClientId = "machine", Scopes = ["openid", "profile"], Redirect = $"http://127.0.0.1:{Paths.FreePort()}/callback" },
    };

    /// <summary>
    /// The browser is sent to the provider's authorization endpoint; the test follows it and its
    /// redirect to the redirect URI of the settings.
    /// </summary>
    static async Task PlayGardedorLoginPageAsync(string authorize)
    {
        Assert.Equal("/authorize", new Uri(authorize).AbsolutePath);
        using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        var redirect = (await http.GetAsync(authorize)).Headers.Location!;
        Assert.True((await http.GetAsync(redirect)).IsSuccessStatusCode);
    }

    // ---- RenreRia client credentials ----

    [Fact]
    public async Task RenreRia_client_credentials_provider_gets_a_token()
    {
        await using var local = new LocalProvider();
        var session = new RenreRia.IdentitySession { TokenEndpoint = new($"{local.Authority}/token"), ClientId = "agent", ClientSecret = "secret" };
        var token = await new ClientCredentialsAuthProvider().AcquireTokenAsync(session);
        Assert.Equal(local.LastAccessToken, token.access_token);
        Assert.Equal("client_credentials", local.Grants.Last());
    }

    [Fact]
    public async Task RenreRia_token_request_throws_on_a_refusal_and_on_a_null_body()
    {
        await using var local = new LocalProvider();
        var refused = await Assert.ThrowsAsync<HttpRequestException>(() =>
            AuthProviderHelpers.RequestClientCredentialsTokenAsync(new($"{local.Authority}/token"), "agent", "wrong"));
        Assert.Contains("status 400", refused.Message);
        await Assert.ThrowsAsync<Exception>(() =>
            AuthProviderHelpers.RequestClientCredentialsTokenAsync(new($"{local.Authority}/null-token"), "agent", "secret"));
    }

    [Fact]
    public async Task RenreRia_session_bootstrap_reads_the_user_id_or_gives_null()
    {
        await using var local = new LocalProvider();
        var ping = new Uri($"{local.Authority}/management/ping");
        Assert.Equal(42, (await AuthProviderHelpers.BootstrapSessionAsync(ping, new RenreRia.TokenResponse { access_token = local.Issue() }))!.UserID);
        Assert.Null(await AuthProviderHelpers.BootstrapSessionAsync(ping, new RenreRia.TokenResponse { access_token = "bad" }));
    }

    // ---- DorvoZaAuthService: file storage and web-authenticator browser ----

    [Fact]
    public async Task Secure_storage_keeps_removes_and_flattens_keys()
    {
        var storage = new DorvoZaSecureStorageService();
        var key = $"standalone/{Guid.NewGuid():N}";
        Assert.Null(await storage.GetAsync(key));
        await storage.SetAsync(key, "v1");
        Assert.True(storage.ContainsKey(key));
        Assert.Equal("v1", await storage.GetAsync(key.Replace('/', '_')));   // one file per key, separators flattened
        var file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "com.dorvoza.auth", key.Replace('/', '_') + ".secure");
        Assert.Equal(UnixFileMode.UserRead | UnixFileMode.UserWrite, File.GetUnixFileMode(file));   // readable by its owner only
        storage.Remove(key);
        Assert.False(storage.ContainsKey(key));
    }

    [Fact]
    public async Task Web_authenticator_browser_returns_the_callback_parameters()
    {
        using var browser = new SystemBrowserOnPath();
        var callback = new Uri($"http://127.0.0.1:{Paths.FreePort()}/cb");
        var authorize = new Uri($"{provider.Authority}/authorize?response_type=code&client_id=app&code_challenge=abc&state=s1&redirect_uri={Uri.EscapeDataString(callback.ToString())}");

        var auth = new DorvoZaWebAuthenticatorBrowser().AuthenticateAsync(authorize, callback);
        var url = await browser.NextUrlAsync(auth);
        var followed = await new HttpClient().GetAsync(url);
        Assert.True(followed.IsSuccessStatusCode, await followed.Content.ReadAsStringAsync());
        var parameters = await auth;
        Assert.NotNull(parameters);

        Assert.Equal("s1", parameters["state"]);
        Assert.NotEmpty(parameters["code"]);
    }

    [Fact]
    public async Task Web_authenticator_browser_gives_null_for_another_path()
    {
        using var browser = new SystemBrowserOnPath();
        var port = Paths.FreePort();
        var auth = new DorvoZaWebAuthenticatorBrowser().AuthenticateAsync(new Uri("http://127.0.0.1:1/authorize"), new Uri($"http://127.0.0.1:{port}/cb"));
        await browser.NextUrlAsync(auth);
        var page = await GetUntilListeningAsync($"http://127.0.0.1:{port}/elsewhere?code=1");
        Assert.Equal(HttpStatusCode.BadRequest, page.StatusCode);
        Assert.Null(await auth);

        using var cancel = new CancellationTokenSource();
        var abandoned = new DorvoZaWebAuthenticatorBrowser().AuthenticateAsync(new Uri("http://127.0.0.1:1/authorize"), new Uri($"http://127.0.0.1:{port}/cb"), cancel.Token);
        await browser.NextUrlAsync(abandoned);
        cancel.Cancel();   // the user closed the browser
        Assert.Same(abandoned, await Task.WhenAny(abandoned, Task.Delay(10_000)));
        Assert.Null(await abandoned);
    }

    [Fact]
    public async Task Web_authenticator_browser_checks_its_arguments_before_opening_anything()
    {
        using var browser = new SystemBrowserOnPath();
        await Assert.ThrowsAsync<ArgumentNullException>(() => new DorvoZaWebAuthenticatorBrowser().AuthenticateAsync(null!, new Uri("http://127.0.0.1:1/")));
        Assert.False(File.Exists(browser.UrlFile));
    }

    // ---- ImplicitCallbackPage (EmbedIO module) ----

    [Fact]
    public async Task Implicit_callback_page_completes_a_login_from_the_fragment()
    {
        var client = new OidcClient(new OidcClientOptions { Authority = provider.Authority, ClientId = "svc", Scope = "openid", RedirectUri = "http://127.0.0.1:1/callback" });
        var state = await client.PrepareLoginAsync();
        using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        var redirect = (await http.GetAsync(state.StartUrl)).Headers.Location!;
        var sink = new Sink();

        var page = new ImplicitCallbackPage(sink, client);
        await page.HandleRequestAsync(new Context(new Uri($"http://127.0.0.1:1/callback#{redirect.Query.TrimStart('?')}"), state));

        Assert.Equal("/callback", page.BaseRoute);
        Assert.Null(sink.Failure);
        Assert.Equal(3, sink.AccessToken!.Split('.').Length);
    }

    [Fact]
    public async Task Implicit_callback_page_tells_the_sink_when_no_login_was_started()
    {
        var client = new OidcClient(new OidcClientOptions { Authority = provider.Authority, ClientId = "svc", Scope = "openid", RedirectUri = "http://127.0.0.1:1/callback" });
        var sink = new Sink();
        await new ImplicitCallbackPage(sink, client).HandleRequestAsync(new Context(new Uri("http://127.0.0.1:1/callback#code=x&state=y"), null));
        Assert.Null(sink.AccessToken);
        Assert.Equal("Login failed", sink.Failure);
    }

    [Fact]
    public async Task Implicit_callback_page_passes_a_provider_error_on()
    {
        var client = new OidcClient(new OidcClientOptions { Authority = provider.Authority, ClientId = "svc", Scope = "openid", RedirectUri = "http://127.0.0.1:1/callback" });
        var state = await client.PrepareLoginAsync();
        var sink = new Sink();
        await new ImplicitCallbackPage(sink, client).HandleRequestAsync(new Context(new Uri($"http://127.0.0.1:1/callback#error=access_denied&state={state.State}"), state));
        Assert.Equal("access_denied", sink.Failure);
    }

    sealed class Sink : IEventSink
    {
        public string? AccessToken, Failure;
        public void Error(string error, string description) => Failure = error;
        public void Error(Exception exception, string message) => Failure = message;
        public Task LoginSuccessful(string accessToken, string? refreshToken) { AccessToken = accessToken; return Task.CompletedTask; }
    }

    sealed class Context(Uri url, AuthorizeState? state) : IHttpContext, IHttpRequest
    {
        public IHttpRequest Request => this;
        public Uri Url => url;
        public IDictionary<string, object> Session { get; } = state is null ? new Dictionary<string, object>() : new() { [SessionProperties.State] = state };
    }

    // ---- SyriRix single-use login tickets ----

    [Fact]
    public void Ticket_is_issued_on_a_page_and_exchanged_once_for_its_key()
    {
        var service = new TempAuthTicketService();
        var page = service.Issue(Caller("10.0.0.5", "agent/1"));
        var ticket = HttpUtility.HtmlDecode(page.Split("<textarea id=\"auth-payload\"")[1].Split('>')[1].Split('<')[0]);

        var first = service.Exchange($" {ticket} ", Caller("10.0.0.5", "agent/1"));
        Assert.True(first.Valid);
        Assert.Equal(32, Convert.FromBase64String(first.DelegatedKey!).Length);
        Assert.False(service.Exchange(ticket, Caller("10.0.0.5", "agent/1")).Valid);
    }

    [Fact]
    public void Ticket_from_another_client_is_refused_and_used_up()
    {
        var service = new TempAuthTicketService();
        string Ticket(string ip, string ua)
        {
            var page = service.Issue(Caller(ip, ua));
            return page.Split("<textarea id=\"auth-payload\"")[1].Split('>')[1].Split('<')[0];
        }
        var fromOtherIp = Ticket("10.0.0.5", "agent/1");
        Assert.False(service.Exchange(fromOtherIp, Caller("10.0.0.6", "agent/1")).Valid);
        Assert.False(service.Exchange(fromOtherIp, Caller("10.0.0.5", "agent/1")).Valid);
        Assert.False(service.Exchange(Ticket("10.0.0.5", "agent/1"), Caller("10.0.0.5", "agent/2")).Valid);
        Assert.True(service.Exchange(Ticket("", ""), Caller("10.0.0.9", "any")).Valid);   // nothing known at issue: any caller
        Assert.False(service.Exchange("  ", Caller("10.0.0.5", "agent/1")).Valid);
    }

    static HttpContext Caller(string ip, string userAgent)
    {
        var ctx = new DefaultHttpContext();
        if (ip.Length > 0) ctx.Connection.RemoteIpAddress = IPAddress.Parse(ip);
        if (userAgent.Length > 0) ctx.Request.Headers.UserAgent = userAgent;
        return ctx;
    }

    // ---- helpers ----

    /// <summary>The user in the browser: opens the URL and follows the redirects back to the app's listener.</summary>
    static async Task FollowAsync(string url)
    {
        using var http = new HttpClient();
        await http.GetAsync(url);
    }

    /// <summary>Waits until something accepts connections on the URL's port (the callback listener starts late).</summary>
    static async Task WaitListeningAsync(string url)
    {
        for (var i = 0; ; i++)
        {
            try { using var tcp = new System.Net.Sockets.TcpClient(); await tcp.ConnectAsync("127.0.0.1", new Uri(url).Port); return; }
            catch (System.Net.Sockets.SocketException) when (i < 50) { await Task.Delay(100); }
        }
    }

    static async Task<HttpResponseMessage> GetUntilListeningAsync(string url)
    {
        using var http = new HttpClient();
        for (var i = 0; ; i++)
        {
            try { return await http.GetAsync(url); }
            catch (HttpRequestException) when (i < 50) { await Task.Delay(100); }
        }
    }

    /// <summary>An ILogger that hands on the first "URL" value it is given (BravoNo logs the authorize URL).</summary>
    sealed class UrlLogger<T> : ILogger<T>
    {
        public TaskCompletionSource<string> Url { get; } = new(TaskCreationOptions.RunContinuationsAsynchronously);
        public IDisposable? BeginScope<TState>(TState state) where TState : notnull => null;
        public bool IsEnabled(LogLevel logLevel) => true;
        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
        {
            if (state is IEnumerable<KeyValuePair<string, object?>> values && values.FirstOrDefault(v => v.Key == "url").Value is string url)
                Url.TrySetResult(url);
        }
    }

    /// <summary>
    /// An OpenID provider on 127.0.0.1 for the clients the stand-in can't serve: codes without PKCE checks
    /// (any response_type), identity tokens with at_hash, name, preferred_username and e-mail, refresh
    /// and client_credentials grants, end session, and the Gardedor/RenreRia/registration routes.
    /// </summary>
    sealed class LocalProvider : IAsyncDisposable
    {
        readonly LocalHttpServer _server;
        readonly RsaSecurityKey _key = new(RSA.Create(2048)) { KeyId = "k1" };
        readonly ConcurrentDictionary<string, string?> _codes = new();   // code -> nonce
        readonly ConcurrentDictionary<string, bool> _accessTokens = new();
        public string Authority { get; }
        public bool RefuseLogin { get; init; }
        public string? LastAccessToken { get; private set; }
        public ConcurrentQueue<string> Grants { get; } = new();
        public List<(string Path, Dictionary<string, string> Headers, string Body)> Requests => _server.Requests;

        public LocalProvider()
        {
            _server = new LocalHttpServer(AnswerAsync);
            Authority = _server.Url.TrimEnd('/');
        }

        public void Accept(string token) => _accessTokens[token] = true;

        public string Issue()
        {
            var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
            _accessTokens[token] = true;
            return LastAccessToken = token;
        }

        bool Bearer(HttpListenerRequest r) => r.Headers["Authorization"] is { } h && h.StartsWith("Bearer ") && _accessTokens.ContainsKey(h[7..]);

        async Task AnswerAsync(HttpListenerContext ctx, string body)
        {
            var r = ctx.Request;
            var path = r.Url!.AbsolutePath;
            var form = r.ContentType?.StartsWith("application/x-www-form-urlencoded") == true ? HttpUtility.ParseQueryString(body) : new();
            switch (path)
            {
                case "/.well-known/openid-configuration":
                    await JsonAsync(ctx, new
                    {
                        issuer = Authority, authorization_endpoint = $"{Authority}/authorize", token_endpoint = $"{Authority}/token",
                        jwks_uri = $"{Authority}/jwks", userinfo_endpoint = $"{Authority}/userinfo", end_session_endpoint = $"{Authority}/endsession",
                    });
                    break;
                case "/jwks":
                    var p = _key.Rsa.ExportParameters(false);
                    await JsonAsync(ctx, new { keys = new[] { new { kty = "RSA", use = "sig", alg = "RS256", kid = "k1", n = Base64UrlEncoder.Encode(p.Modulus), e = Base64UrlEncoder.Encode(p.Exponent) } } });
                    break;
                case "/authorize":
                    var q = r.QueryString;
                    var reply = RefuseLogin ? "error=access_denied" : $"code={Add(q["nonce"])}";
                    ctx.Response.Redirect($"{q["redirect_uri"]}?{reply}&state={Uri.EscapeDataString(q["state"] ?? "")}");
                    break;
                case "/token":
                    Grants.Enqueue(form["grant_type"]!);
                    switch (form["grant_type"])
                    {
                        case "authorization_code" when _codes.TryRemove(form["code"]!, out var nonce):
                            await TokensAsync(ctx, form["client_id"]!, nonce);
                            break;
                        case "refresh_token" when form["refresh_token"] == "rt-1":
                            await TokensAsync(ctx, form["client_id"]!, null);
                            break;
                        case "client_credentials" when form["client_secret"] == "secret":
                            await JsonAsync(ctx, new { access_token = Issue(), token_type = "Bearer", expires_in = 3600 });
                            break;
                        default:
                            await JsonAsync(ctx, new { error = "invalid_grant" }, 400);
                            break;
                    }
                    break;
                case "/null-token":
                    await ctx.Response.OutputStream.WriteAsync("null"u8.ToArray());
                    break;
                case "/userinfo" or "/connect/userinfo" when Bearer(r):
                    await JsonAsync(ctx, new { sub = "ann-sub", name = "Ann Example", phone_number = "+100", preferred_username = "ann" });
                    break;
                case "/connect/validate-extend":
                    var json = JsonDocument.Parse(body).RootElement;
                    var token = Encoding.UTF8.GetString(Convert.FromBase64String(json.GetProperty("Token").GetString()!));
                    await JsonAsync(ctx, new { valid = Bearer(r) && _accessTokens.ContainsKey(token) && json.GetProperty("Receive").GetString()!.Length > 0 });
                    break;
                case "/management/ping" when Bearer(r):
                    await JsonAsync(ctx, new { userID = 42 });
                    break;
                case "/endsession":
                    await JsonAsync(ctx, new { });
                    break;
                default:
                    if (path.StartsWith("/signin-on-windows/"))
                        await JsonAsync(ctx, r.RawUrl!.EndsWith("/p%2Fw"));
                    else
                        ctx.Response.StatusCode = 401;
                    break;
            }
        }

        string Add(string? nonce)
        {
            var code = Convert.ToHexString(RandomNumberGenerator.GetBytes(8));
            _codes[code] = nonce;
            return code;
        }

        async Task TokensAsync(HttpListenerContext ctx, string clientId, string? nonce)
        {
            var access = Issue();
            var hash = SHA256.HashData(Encoding.ASCII.GetBytes(access));
            var claims = new Dictionary<string, object>
            {
                ["sub"] = "ann-sub", ["name"] = "Ann Example", ["preferred_username"] = "ann", ["email"] = "ann@example.org",
                ["at_hash"] = Base64UrlEncoder.Encode(hash[..16]),
            };
            if (nonce != null) claims["nonce"] = nonce;
            var idToken = new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
            {
                Issuer = Authority, Audience = clientId, Expires = DateTime.UtcNow.AddHours(1), Claims = claims,
                SigningCredentials = new SigningCredentials(_key, SecurityAlgorithms.RsaSha256),
            });
            await JsonAsync(ctx, new { access_token = access, id_token = idToken, refresh_token = "rt-1", token_type = "Bearer", expires_in = 3600 });
        }

        static Task JsonAsync(HttpListenerContext ctx, object value, int status = 200) => LocalHttpServer.Reply(ctx, status, value);

        public ValueTask DisposeAsync()
        {
            _server.Dispose();
            return ValueTask.CompletedTask;
        }
    }
}
