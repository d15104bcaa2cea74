using System.Net;
using System.Security.Claims;
using System.Text.Json;
using Duende.IdentityModel.OidcClient;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace DorvoZa.Identity.Tests;

/// <summary>
/// The desktop OIDC lifecycle on the static IdentityOptions (authority from DORVOZA_AUTH_AUTHORITY,
/// pointed at the provider stand-in; loopback port 8765 on 127.0.0.1), the loopback listeners, the
/// queue-chat link dispatcher and the browser launcher.
/// </summary>
[Collection("broker")]
public sealed class DesktopOidcLifecycleTests : IDisposable
{
    readonly ProviderFixture _provider;
    readonly string? _authority = Environment.GetEnvironmentVariable("DORVOZA_AUTH_AUTHORITY");
    static readonly HttpClient Browser = new();

    public DesktopOidcLifecycleTests(ProviderFixture provider)
    {
        _provider = provider;
        Environment.SetEnvironmentVariable("DORVOZA_AUTH_AUTHORITY", provider.Authority);
    }

    public void Dispose() => Environment.SetEnvironmentVariable("DORVOZA_AUTH_AUTHORITY", _authority);

    /// <summary>A login result as the host keeps it, with the values a test needs.</summary>
    sealed class KeptLogin(ClaimsPrincipal user, string accessToken, DateTimeOffset expires, string? refreshToken) : LoginResult
    {
        public override ClaimsPrincipal User => user;
        public override string AccessToken => accessToken;
        public override DateTimeOffset AccessTokenExpiration => expires;
        public override string RefreshToken => refreshToken!;
    }

    sealed class ListLogger<T> : ILogger<T>
    {
        public List<string> Lines { get; } = [];
        public IDisposable? BeginScope<TState>(TState state) where TState : notnull => null;
        public bool IsEnabled(LogLevel logLevel) => true;
        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
        {
            lock (Lines) Lines.Add(formatter(state, exception));
        }
    }

    /// <summary>Signs in with the provider's client the way the host does: browser, 8765 callback, code exchange.</summary>
    static async Task<LoginResult> SignInAsync(OidcClientIdentityProvider provider)
    {
        var state = await provider.Client.PrepareLoginAsync();
        var callback = LoopbackListenTask.WaitAsync(state.State);
        var page = await Browser.GetAsync(state.StartUrl);
        Assert.Contains("授权成功", await page.Content.ReadAsStringAsync());
        return provider.LastLoginResult = await provider.Client.ProcessResponseAsync(await callback.WaitAsync(TimeSpan.FromSeconds(20)), state);
    }

    static IdentityAccessTokenSource TokenSource(IOidcClientIdentityProvider provider, IOidcLifecycle lifecycle, ILogger<IdentityAccessTokenSource>? logger = null) =>
        new(provider, lifecycle, logger ?? NullLogger<IdentityAccessTokenSource>.Instance);

    // ---- sign-in through the provider's client; access token source; user context ----

    [Fact]
    public async Task Provider_client_signs_in_over_the_8765_loopback_and_the_token_source_returns_its_token()
    {
        var provider = new OidcClientIdentityProvider(NullLogger.Instance);
        using var lifecycle = new OidcLifecycle(provider);
        var source = TokenSource(provider, lifecycle);
        Assert.Null(await source.GetAccessTokenAsync());

        var login = await SignInAsync(provider);

        Assert.False(login.IsError, login.Error);
        Assert.Equal(login.AccessToken, await source.GetAccessTokenAsync());
    }

    [Fact]
    public async Task Token_source_refreshes_an_expired_token_keeps_it_when_refresh_fails_and_gives_null_for_an_error_login()
    {
        var provider = new OidcClientIdentityProvider(NullLogger.Instance);
        using var lifecycle = new OidcLifecycle(provider);
        var logger = new ListLogger<IdentityAccessTokenSource>();
        var source = TokenSource(provider, lifecycle, logger);
        var login = await SignInAsync(provider);

        provider.LastLoginResult = new KeptLogin(login.User, "expired-token", DateTimeOffset.UtcNow.AddMinutes(-1), login.RefreshToken);
        var refreshed = await source.GetAccessTokenAsync();
        Assert.NotNull(refreshed);
        Assert.NotEqual("expired-token", refreshed);
        Assert.NotEqual(login.AccessToken, refreshed);
        Assert.Contains(logger.Lines, l => l.StartsWith("Access token expired at"));

        // The refresh token was rotated by the refresh above, so this refresh fails.
        var failed = await source.GetAccessTokenAsync();
        Assert.Equal("expired-token", failed);
        Assert.Contains(logger.Lines, l => l.StartsWith("RefreshTokenAsync failed: invalid_grant"));

        provider.LastLoginResult = new LoginResult("access_denied");
        Assert.Null(await source.GetAccessTokenAsync());
    }

    [Fact]
    public async Task User_context_needs_a_good_login_with_account_title_and_user_guid_claims()
    {
        var provider = new OidcClientIdentityProvider(NullLogger.Instance);
        var users = new UserContextProvider(provider);
        Assert.False(users.IsLoggedIn);

        // The stand-in's tokens carry sub and name only.
        await SignInAsync(provider);
        Assert.Null(users.CurrentUser);

        var claims = new ClaimsPrincipal(new ClaimsIdentity([new("account", "acc-1"), new("title", "Pilot"), new("user_guid", "g-1")], "oidc"));
        provider.LastLoginResult = new KeptLogin(claims, "t", DateTimeOffset.UtcNow.AddHours(1), null);
        Assert.True(users.IsLoggedIn);
        Assert.Equal(new UserContext("acc-1", "Pilot", "g-1"), users.CurrentUser);

        provider.LastLoginResult = new LoginResult("login_required");
        Assert.False(users.IsLoggedIn);
    }

    // ---- the OIDC event loop and the lifecycle handler ----

    [Fact]
    public async Task Oidc_thread_runs_actions_one_at_a_time_in_order_and_a_failure_does_not_stop_it()
    {
        using var lifecycle = new OidcLifecycle(new OidcClientIdentityProvider(NullLogger.Instance));
        var order = new List<int>();

        var first = lifecycle.RunOnOidcThreadAsync(async () => { await Task.Delay(200); order.Add(1); });
        var failing = lifecycle.RunOnOidcThreadAsync(() => throw new InvalidOperationException("boom"));
        var third = lifecycle.RunOnOidcThreadAsync(() => { order.Add(3); return Task.CompletedTask; });

        await Task.WhenAll(first, third).WaitAsync(TimeSpan.FromSeconds(10));
        Assert.Equal([1, 3], order);
        Assert.Equal("boom", (await Assert.ThrowsAsync<InvalidOperationException>(() => failing)).Message);

        var running = lifecycle.RunOnOidcThreadAsync(() => Task.Delay(200));
        var queued = lifecycle.RunOnOidcThreadAsync(() => Task.CompletedTask);
        lifecycle.Dispose();
        await Task.WhenAll(running, queued).WaitAsync(TimeSpan.FromSeconds(10));
        Assert.False(lifecycle.RunOnOidcThreadAsync(() => Task.CompletedTask).Wait(300));
    }

    [Fact]
    public async Task Identity_update_waits_for_earlier_oidc_work_then_brings_the_token_up_to_date()
    {
        var provider = new OidcClientIdentityProvider(NullLogger.Instance);
        using var lifecycle = new OidcLifecycle(provider);
        var sourceLog = new ListLogger<IdentityAccessTokenSource>();
        var handlerLog = new ListLogger<OidcTokenLifecycleHandler>();
        var handler = new OidcTokenLifecycleHandler(lifecycle, handlerLog, TokenSource(provider, lifecycle, sourceLog));
        var login = await SignInAsync(provider);
        provider.LastLoginResult = new KeptLogin(login.User, "expired-token", DateTimeOffset.UtcNow.AddMinutes(-1), login.RefreshToken);

        var earlier = false;
        _ = lifecycle.RunOnOidcThreadAsync(async () => { await Task.Delay(200); earlier = true; });
        await handler.OnIdentityUpdatedAsync(null, null, null, null, null, null, null).WaitAsync(TimeSpan.FromSeconds(20));

        Assert.True(earlier);
        Assert.Equal(["OIDC event received — syncing session layer ..."], handlerLog.Lines);
        Assert.Contains(sourceLog.Lines, l => l.StartsWith("Access token expired at"));
    }

    // ---- loopback listeners on 127.0.0.1:8765 ----

    [Fact]
    public async Task Loopback_host_pushes_each_callback_url_into_its_channel_until_cancelled()
    {
        using var cancel = new CancellationTokenSource();
        var channel = new LoopbackHost().Start(cancel.Token);

        var page = await Browser.GetAsync("http://127.0.0.1:8765/?code=c1&state=s1");
        await Browser.GetAsync("http://127.0.0.1:8765/second");

        Assert.Equal(HttpStatusCode.OK, page.StatusCode);
        Assert.Contains("授权成功", await page.Content.ReadAsStringAsync());
        Assert.Equal("http://127.0.0.1:8765/?code=c1&state=s1", await channel.Reader.ReadAsync());
        Assert.Equal("http://127.0.0.1:8765/second", await channel.Reader.ReadAsync());

        cancel.Cancel();
        await channel.Reader.Completion.WaitAsync(TimeSpan.FromSeconds(10));
        await Assert.ThrowsAnyAsync<HttpRequestException>(() => Browser.GetAsync("http://127.0.0.1:8765/late"));
    }

    [Fact]
    public void Loopback_host_throws_to_its_caller_when_the_port_is_taken()
    {
        var holder = new HttpListener();
        holder.Prefixes.Add("http://127.0.0.1:8765/");
        holder.Prefixes.Add("http://localhost:8765/");
        holder.Start();
        try
        {
            var e = Record.Exception(() => new LoopbackHost().Start(CancellationToken.None));
            Assert.True(e is HttpListenerException or InvalidOperationException, e?.ToString());
        }
        finally
        {
            holder.Close();
        }
    }

    [Fact]
    public async Task Listen_task_skips_requests_without_the_expected_state()
    {
        var wait = LoopbackListenTask.WaitAsync("expected-state");
        using var quick = new HttpClient { Timeout = TimeSpan.FromMilliseconds(500) };

        for (var i = 0; ; i++)
        {
            try { await quick.GetAsync("http://127.0.0.1:8765/favicon.ico"); break; }
            catch (TaskCanceledException) { break; }     // reached, unanswered
            catch (HttpRequestException) when (i < 50) { await Task.Delay(100); }
        }
        await Assert.ThrowsAsync<TaskCanceledException>(() => quick.GetAsync("http://127.0.0.1:8765/?code=x&state=other"));
        Assert.False(wait.IsCompleted);

        var page = await Browser.GetAsync("http://127.0.0.1:8765/?code=x&state=expected-state");
        Assert.Equal(HttpStatusCode.OK, page.StatusCode);
        Assert.Equal("http://127.0.0.1:8765/?code=x&state=expected-state", await wait.WaitAsync(TimeSpan.FromSeconds(10)));
    }

    // ---- queue-chat link dispatch with the bearer client ----

    [Fact]
    public async Task Queue_chat_link_is_posted_as_camel_case_json_with_the_users_bearer_token()
    {
        using var server = new LocalHttpServer((ctx, _) => LocalHttpServer.Reply(ctx, 202));
        var saved = Environment.GetEnvironmentVariable("DORVOZA_AUTH_BASE_URL");
        Environment.SetEnvironmentVariable("DORVOZA_AUTH_BASE_URL", server.Url.TrimEnd('/'));
        try
        {
            using var signedIn = new IdentityHttpClient(() => Task.FromResult<string?>("user-token"));
            var answer = await QueueChatLinkDispatcher.DispatchAsync(signedIn, "participant-1", "Queue A");

            Assert.Equal(HttpStatusCode.Accepted, answer.StatusCode);
            var (path, headers, body) = Assert.Single(server.Requests);
            Assert.Equal("/collector/v1/queue-chat-entries/download", path);
            Assert.Equal("Bearer user-token", headers["Authorization"]);
            Assert.Equal("""{"participant":"participant-1","queueTitle":"Queue A"}""", body);
            await signedIn.GetAsync(server.Url);
            Assert.Equal("Bearer user-token", server.Requests[1].Headers["Authorization"]);

            using var anonymous = new IdentityHttpClient(() => Task.FromResult<string?>(null));
            await QueueChatLinkDispatcher.DispatchAsync(anonymous, "p", "q");
            Assert.False(server.Requests[2].Headers.ContainsKey("Authorization"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("DORVOZA_AUTH_BASE_URL", saved);
        }
    }

    // ---- browser launcher ----

    [Fact]
    public async Task Browser_launcher_opens_the_url_with_the_systems_browser()
    {
        // No desktop here: xdg-open is a script that writes the URL it was given.
        using var browser = new SystemBrowserOnPath();

        IdentityBrowser.Launcher!("http://127.0.0.1:8765/queue?x=1", null);

        Assert.Equal("http://127.0.0.1:8765/queue?x=1", await browser.NextUrlAsync(Task.Delay(Timeout.Infinite)));
    }

    // ---- user storage client ----

    sealed class MemoryStorage : IUserStorage
    {
        StoredUserCredential? _credential;
        StoredUserId? _id;
        public ValueTask<StoredUserCredential?> GetCredential() => ValueTask.FromResult(_credential);
        public ValueTask<StoredUserId?> GetUserId() => ValueTask.FromResult(_id);
        public ValueTask SaveCredential(StoredUserCredential? credential) { _credential = credential; return ValueTask.CompletedTask; }
        public ValueTask SaveUserId(StoredUserId? userId) { _id = userId; return ValueTask.CompletedTask; }
    }

    sealed class NoPublisher : IPublisher;

    [Fact]
    public async Task User_client_saves_and_reads_through_its_storage()
    {
        var client = new UserClient(new NoPublisher(), new MemoryStorage());
        Assert.Null(await client.CurrentUserCredential());

        await client.SaveUserCredential(new StoredUserCredential("id-token", "access-token"));
        await client.SaveUserId(new StoredUserId("nick", "u-1", "Given", "u@example.test"));

        Assert.Equal(new StoredUserCredential("id-token", "access-token"), await client.CurrentUserCredential());
        Assert.Equal("u-1", (await client.CurrentUserId())!.NameIdentifier);
    }
}
