using System.Net;
using System.Text.Json;
using System.Threading.Channels;
using Duende.IdentityModel.OidcClient.Browser;
using IdProgram = DorvoZa.Identity.Program;

namespace DorvoZa.Identity.Tests;

/// <summary>Sends every request of the code's own HttpClient to a listener on 127.0.0.1, keeping path and query.</summary>
sealed class ToLocalHandler(string baseUrl) : DelegatingHandler(new HttpClientHandler())
{
    public List<string> Hosts { get; } = [];

    protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        Hosts.Add(request.RequestUri!.Host);
        request.RequestUri = new Uri(new Uri(baseUrl), request.RequestUri.PathAndQuery);
        return base.SendAsync(request, cancellationToken);
    }
}

/// <summary>GitHub/Discord code exchange, the /auth/me subscription check with its licence file, SSE pushes.</summary>
public class SponsorLicenceTests : IDisposable
{
    // The billing back end and GitHub stand-in answer "unpaid" / "no sponsorship" unless a test says otherwise.
    object _me = new { AccessToken = "t", Email = "a@b.c", SubscriptionTypes = Array.Empty<string>(), IsPurchased = false };
    int _meStatus = 200;
    object _sponsorship = null!;
    readonly LocalHttpServer _server;
    readonly ToLocalHandler _toLocal;
    readonly string _dir = Directory.CreateTempSubdirectory("dorvoza-sidecar-").FullName;

    public SponsorLicenceTests()
    {
        _server = new LocalHttpServer((ctx, body) => ctx.Request.Url!.AbsolutePath switch
        {
            "/auth/me" => LocalHttpServer.Reply(ctx, _meStatus, _meStatus == 200 ? _me : new { error = "down" }),
            "/login/oauth/access_token" or "/api/oauth2/token" => LocalHttpServer.Reply(ctx, 200, new { access_token = "gho_abc", token_type = "bearer" }),
            "/graphql" => LocalHttpServer.Reply(ctx, 200, new
            {
                data = new { user = new { sponsorshipForViewerAsSponsor = _sponsorship, membersWithRole = new { nodes = new[] { new { login = "Someone" } } } } }
            }),
            _ => LocalHttpServer.Reply(ctx, 404),
        });
        _toLocal = new ToLocalHandler(_server.Url);
        IdProgram.AUTH_BACKEND_HOSTNAME = _server.Url.TrimEnd('/');
        IdProgram.LicensePath = Path.Combine(_dir, "license.json");
        IdProgram.AccessToken = new AuthLoginData(null, "github");
        IdProgram.AuthService = new AuthService(new HttpClient());
        IdProgram.SseConnections.Clear();
        IdProgram.IsSponsor = false;
    }

    public void Dispose()
    {
        _server.Dispose();
        try { Directory.Delete(_dir, true); } catch (IOException) { } // a background subscription check may still write the licence
    }

    static ChannelReader<string> Listen()
    {
        var channel = Channel.CreateUnbounded<string>();
        IdProgram.SseConnections.Add(new IdProgram.SseConnection(channel.Writer));
        return channel.Reader;
    }

    static async Task<string> Next(ChannelReader<string> reader) =>
        await reader.ReadAsync(new CancellationTokenSource(TimeSpan.FromSeconds(10)).Token);

    [Fact]
    public async Task Subscription_check_asks_the_back_end_and_keeps_its_answer_as_the_licence()
    {
        var me = await new AuthService(new HttpClient()).ValidateSubscription("tok-1");

        Assert.False(me!.IsPurchased);
        Assert.Null(me.ClosedSourceSubscription);
        var request = _server.Requests.Single(r => r.Path == "/auth/me");
        Assert.Equal("DorvoZa-GitHub tok-1", request.Headers["Authorization"]);
        Assert.Equal("a@b.c", JsonDocument.Parse(File.ReadAllText(IdProgram.LicensePath)).RootElement.GetProperty("Email").GetString());
    }

    [Theory]
    [InlineData("close-source-access", SubscriptionType.A)]
    [InlineData("donation-gold", SubscriptionType.B)]
    [InlineData("newsletter", null)]
    public async Task Subscription_kind_follows_the_subscription_types(string type, SubscriptionType? expected)
    {
        _me = new { AccessToken = "t", SubscriptionTypes = new[] { type }, IsPurchased = true };
        Assert.Equal(expected, (await new AuthService(new HttpClient()).ValidateSubscription("t"))!.ClosedSourceSubscription);
    }

    [Fact]
    public async Task Failed_check_without_a_licence_file_gives_no_subscription()
    {
        _meStatus = 503;
        Assert.Null(await new AuthService(new HttpClient()).ValidateSubscription("t"));
    }

    [Fact]
    public async Task Failed_check_keeps_a_licence_younger_than_two_days_and_says_it_is_overdue()
    {
        File.WriteAllText(IdProgram.LicensePath, JsonSerializer.Serialize(new AuthMe("old", null, null, true)));
        File.SetLastWriteTimeUtc(IdProgram.LicensePath, DateTime.UtcNow.AddDays(-1));
        _meStatus = 401;
        var sse = Listen();

        var me = await new AuthService(new HttpClient()).ValidateSubscription("t");

        Assert.Equal("old", me!.AccessToken);
        var overdue = await Next(sse);
        Assert.StartsWith("event: subscription-overdue\ndata: ", overdue);
        Assert.EndsWith("\n\n", overdue);
    }

    [Fact]
    public async Task Failed_check_drops_a_licence_older_than_two_days()
    {
        File.WriteAllText(IdProgram.LicensePath, JsonSerializer.Serialize(new AuthMe("old", null, null, true)));
        File.SetLastWriteTimeUtc(IdProgram.LicensePath, DateTime.UtcNow.AddDays(-2).AddMinutes(-1));
        _meStatus = 500;

        Assert.Null(await new AuthService(new HttpClient()).ValidateSubscription("t"));
        Assert.False(File.Exists(IdProgram.LicensePath));
    }

    [Fact]
    public async Task GitHub_code_exchange_sends_the_token_to_the_ui_then_the_subscription_state()
    {
        var sse = Listen();
        var http = new HttpClient(_toLocal);

        await new GithubAuthService(http, new AuthService(http)).ExchangeCodeForToken("code-1");

        Assert.Equal("github.com", _toLocal.Hosts[0]);
        var exchange = JsonDocument.Parse(_server.Requests.First(r => r.Path == "/login/oauth/access_token").Body).RootElement;
        Assert.Equal("code-1", exchange.GetProperty("code").GetString());
        Assert.Equal(IdProgram.BuildGitHubRedirectUri(), exchange.GetProperty("redirect_uri").GetString());
        Assert.Equal("event: auth-token\ndata: gho_abc\n\n", await Next(sse));
        Assert.Contains(_server.Requests, r => r.Path == "/auth/me");
    }

    [Fact]
    public async Task Discord_code_exchange_posts_the_code_as_a_form()
    {
        var sse = Listen();
        var http = new HttpClient(_toLocal);

        await new DiscordAuthService(http, new AuthService(http)).ExchangeCodeForToken("code-2");

        Assert.Equal("discord.com", _toLocal.Hosts[0]);
        var form = _server.Requests.First(r => r.Path == "/api/oauth2/token").Body;
        Assert.Contains("grant_type=authorization_code", form);
        Assert.Contains("code=code-2", form);
        Assert.Equal("event: auth-token\ndata: gho_abc\n\n", await Next(sse));
    }

    [Fact]
    public async Task Token_exchange_refuses_a_token_that_is_not_a_bearer_token()
    {
        var answer = new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent("""{"access_token":"x","token_type":"mac"}""") };
        var ex = await Assert.ThrowsAsync<Exception>(() => new AuthService(new HttpClient()).HandleTokenExchange(answer));
        Assert.Contains("mac", ex.Message);
    }

    [Fact]
    public async Task Sponsor_check_sets_IsSponsor_only_for_an_active_sponsorship()
    {
        IdProgram.CachedGitHubLogin = "someone";
        var github = new GithubAuthService(new HttpClient(_toLocal), IdProgram.AuthService);

        await github.FetchUserSponsorEmail("gho_abc");
        Assert.False(IdProgram.IsSponsor);

        _sponsorship = new { tier = new { name = "Gold" } };
        await github.FetchUserSponsorEmail("gho_abc");
        Assert.True(IdProgram.IsSponsor);
        Assert.Equal("Bearer gho_abc", _server.Requests.Last().Headers["Authorization"]);
    }

    [Fact]
    public async Task Logout_deletes_the_licence_and_tells_the_ui()
    {
        File.WriteAllText(IdProgram.LicensePath, "{}");
        var sse = Listen();

        await new AuthService(new HttpClient()).HandleLogout();

        Assert.False(File.Exists(IdProgram.LicensePath));
        Assert.Equal("event: log-out\ndata:\n\n", await Next(sse));
        Assert.Empty(IdProgram.SseConnections);
    }

    [Fact]
    public async Task Embedded_browser_sends_the_login_url_and_answers_with_the_url_the_sign_in_came_back_with()
    {
        var sse = Listen();
        var done = new TaskCompletionSource();
        IdProgram.AuthCompleteTask = done.Task;
        var result = new EmbeddedBrowser().InvokeAsync(new BrowserOptions("https://idp/authorize?x=1", "http://localhost/cb"));

        Assert.Equal("event: login-url\ndata: https://idp/authorize?x=1\n\n", await Next(sse));
        IdProgram.LoginResultUrl = "http://localhost/cb?code=c1&state=s1";
        done.SetResult();

        Assert.Equal(BrowserResultType.Success, (await result).ResultType);
        Assert.Equal("http://localhost/cb?code=c1&state=s1", (await result).Response);
    }

    [Fact]
    public async Task Embedded_browser_reports_cancel_and_failed_sign_in()
    {
        IdProgram.AuthCompleteTask = new TaskCompletionSource().Task;
        var canceled = await new EmbeddedBrowser().InvokeAsync(new BrowserOptions("s", "e"), new CancellationToken(true));
        Assert.Equal(BrowserResultType.UserCancel, canceled.ResultType);

        IdProgram.AuthCompleteTask = Task.FromException(new InvalidOperationException("denied"));
        var failed = await new EmbeddedBrowser().InvokeAsync(new BrowserOptions("s", "e"));
        Assert.Equal(BrowserResultType.UnknownError, failed.ResultType);
        Assert.Equal("denied", failed.Error);
    }
}
