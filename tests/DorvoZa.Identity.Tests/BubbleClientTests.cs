using System.Net;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.WebUtilities;

namespace DorvoZa.Identity.Tests;

/// <summary>
/// The Bubble client signs in at the provider stand-in behind <see cref="ProviderFront"/>, which also answers
/// Bubble's /api/v1/auth/me from the stand-in's userinfo. The browser is a fake xdg-open; the credentials file goes
/// under a temporary XDG_DATA_HOME (LocalApplicationData on Linux).
/// </summary>
[Collection("broker")]
public sealed class BubbleClientTests : IDisposable
{
    readonly ProviderFixture _provider;
    readonly string? _dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
    readonly string _tempHome = Directory.CreateTempSubdirectory("dorvoza-bubble-data-").FullName;
    static readonly HttpClient Browser = new();

    public BubbleClientTests(ProviderFixture provider)
    {
        _provider = provider;
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", _tempHome);
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", _dataHome);
        SecureTransport.Authorization = SecureTransport.UserId = SecureTransport.Username = null;
    }

    string CredentialsFile => Path.Combine(_tempHome, "DorvoZa", "credentials.json");

    ProviderFront Bubble() => new(_provider.Authority)
    {
        Routes =
        {
            ["/api/v1/auth/me"] = async (front, request) =>
            {
                var userinfo = await front.ForwardAsync(HttpMethod.Get, "/userinfo", request.Headers["Authorization"]);
                if (!userinfo.IsSuccessStatusCode) return (401, "{}");
                var sub = JsonDocument.Parse(await userinfo.Content.ReadAsStringAsync()).RootElement.GetProperty("sub").GetString();
                return (200, JsonSerializer.Serialize(new { userId = "id-" + sub, username = sub, email = sub + "@example.org", tuneBackup = new { slots = 2 } }));
            },
        },
    };

    [Fact]
    public async Task Login_signs_in_keeps_the_tokens_and_fetches_the_bubble_user()
    {
        using var front = Bubble();
        using var browser = new SystemBrowserOnPath();
        using var client = new BubbleAuthClient(front.Url, "bubble-desktop", $"http://127.0.0.1:{Paths.FreePort()}/callback");

        var login = client.LoginAsync();
        Assert.True((await Browser.GetAsync(await browser.NextUrlAsync(login))).IsSuccessStatusCode);
        var user = await login;

        Assert.Equal(("id-demo-user", "demo-user", "demo-user@example.org"), (user.UserId, user.Username, user.Email));
        Assert.Equal(2, user.TuneBackup.GetProperty("slots").GetInt32());
        var token = await client.GetStoredAccessTokenAsync();
        Assert.NotNull(token);
        Assert.Equal((token, "id-demo-user", "demo-user"), (SecureTransport.Authorization, SecureTransport.UserId, SecureTransport.Username));
        Assert.Contains("\"access_token\"", File.ReadAllText(CredentialsFile));
    }

    [Fact]
    public async Task Stored_token_counts_only_until_a_minute_before_expiry_and_sign_out_wipes_it()
    {
        using var client = new BubbleAuthClient("https://app.example");
        var store = new CredentialStore();
        Assert.Null(await client.GetStoredAccessTokenAsync());

        await store.SaveAsync(new StoredCredentials { AccessToken = "at", ExpiresAt = DateTimeOffset.UtcNow.AddSeconds(50) });
        Assert.Null(await client.GetStoredAccessTokenAsync());
        await store.SaveAsync(new StoredCredentials { AccessToken = "at", ExpiresAt = DateTimeOffset.UtcNow.AddMinutes(5) });
        Assert.Equal("at", await client.GetStoredAccessTokenAsync());
        await store.SaveAsync(new StoredCredentials { AccessToken = "at" });
        Assert.Null(await client.GetStoredAccessTokenAsync());

        await store.SaveAsync(new StoredCredentials { AccessToken = "at", ExpiresAt = DateTimeOffset.UtcNow.AddMinutes(5) });
        SecureTransport.Authorization = "at";
        client.SignOut();
        Assert.False(File.Exists(CredentialsFile));
        Assert.Null(SecureTransport.Authorization);
        Assert.Null(await client.GetStoredAccessTokenAsync());
    }

    [Fact]
    public async Task Login_fails_on_the_providers_error_and_keeps_nothing()
    {
        using var front = Bubble();
        using var browser = new SystemBrowserOnPath();
        var redirect = $"http://127.0.0.1:{Paths.FreePort()}/callback";
        using var client = new BubbleAuthClient(front.Url, "bubble-desktop", redirect);

        var login = client.LoginAsync();
        var state = QueryHelpers.ParseQuery(new Uri(await browser.NextUrlAsync(login)).Query)["state"];
        await Browser.GetAsync($"{redirect}?error=access_denied&error_description=denied&state={state}");

        var ex = await Assert.ThrowsAsync<InvalidOperationException>(() => login);
        Assert.Equal("OIDC login failed: access_denied — denied", ex.Message);
        Assert.False(File.Exists(CredentialsFile));
    }

    [Fact]
    public async Task Login_reports_a_redirect_port_it_cannot_bind()
    {
        using var front = Bubble();
        using var taken = new TcpListener(IPAddress.Loopback, 0);
        taken.Start();
        using var client = new BubbleAuthClient(front.Url, "bubble-desktop", $"http://127.0.0.1:{((IPEndPoint)taken.LocalEndpoint).Port}/callback");

        var ex = await Assert.ThrowsAsync<InvalidOperationException>(() => client.LoginAsync());

        Assert.StartsWith("OIDC login failed: Could not bind to http://127.0.0.1:", ex.Message);
    }

    [Fact]
    public async Task Me_with_a_refused_token_throws_and_sets_nothing()
    {
        using var front = Bubble();
        using var client = new BubbleAuthClient(front.Url);

        var ex = await Assert.ThrowsAsync<HttpRequestException>(() => client.GetMeAsync("not-a-token"));

        Assert.Equal(HttpStatusCode.Unauthorized, ex.StatusCode);
        Assert.Null(SecureTransport.Authorization);
    }

    [Fact]
    public void Guard_allows_https_and_plain_http_only_to_this_machine()
    {
        Assert.True(InsecureBubbleGuard.IsUrlSafe("https://app.example/api"));
        Assert.True(InsecureBubbleGuard.IsUrlSafe("http://127.0.0.1:8765/callback"));
        Assert.True(InsecureBubbleGuard.IsUrlSafe("http://LOCALHOST/"));
        Assert.True(InsecureBubbleGuard.IsUrlSafe("http://[::1]:80/"));
        Assert.False(InsecureBubbleGuard.IsUrlSafe("http://app.example"));
        Assert.False(InsecureBubbleGuard.IsUrlSafe("app.example"));
        Assert.False(InsecureBubbleGuard.IsUrlSafe(" "));
        Assert.Throws<InsecureTransportException>(() => new BubbleAuthClient("http://app.example"));
    }

    [Fact]
    public void Secure_transport_adds_bearer_identity_headers_and_the_session_cookie()
    {
        SecureTransport.Authorization = "at";
        SecureTransport.UserId = "id-1";
        SecureTransport.Username = "ann";
        SecureTransport.SetSessionCookie("bubble.example", "session", "s-1");
        var request = new HttpRequestMessage(HttpMethod.Get, "https://bubble.example/api");
        var cookies = new CookieContainer();

        SecureTransport.ApplyTo(request, cookies);

        Assert.Equal(new AuthenticationHeaderValue("Bearer", "at"), request.Headers.Authorization);
        Assert.Equal(("id-1", "ann"), (request.Headers.GetValues("X-User-Id").Single(), request.Headers.GetValues("X-Username").Single()));
        Assert.Equal("s-1", cookies.GetCookies(new Uri("https://bubble.example/"))["session"]!.Value);
        Assert.Empty(cookies.GetCookies(new Uri("http://bubble.example/")));
    }

    [Fact]
    public async Task Credential_store_round_trips_and_reads_a_corrupt_file_as_signed_out()
    {
        var path = Path.Combine(_tempHome, "sub", "creds.json");
        var store = new CredentialStore(path);
        var creds = new StoredCredentials { UserId = "id-1", AccessToken = "at", RefreshTokenEnc = "enc", ExpiresAt = DateTimeOffset.UnixEpoch.AddDays(1) };

        await store.SaveAsync(creds);
        Assert.Equal(creds, await store.LoadAsync());
        Assert.Contains("\"refresh_token_enc\": \"enc\"", File.ReadAllText(path));

        File.WriteAllText(path, "{not json");
        Assert.Null(await store.LoadAsync());
        store.Delete();
        Assert.False(File.Exists(path));
    }

    [Fact]
    public void Dpapi_protects_for_the_user_on_windows_and_gives_null_elsewhere()
    {
        if (OperatingSystem.IsWindows())
        {
            Assert.Equal("refresh", Dpapi.Decrypt(Dpapi.Encrypt("refresh")!));
        }
        else
        {
            Assert.Null(Dpapi.Encrypt("refresh"));
            Assert.Null(Dpapi.Decrypt(Convert.ToBase64String(Encoding.UTF8.GetBytes("refresh"))));
        }
        Assert.Equal("", Dpapi.Encrypt(""));
        Assert.Null(Dpapi.Decrypt(""));
    }
}

/// <summary>
/// A provider front on 127.0.0.1: passes requests on to the provider stand-in, under the stand-in's paths or under
/// other ones (<see cref="Paths"/>: e.g. Keycloak's), as this host (so the stand-in names it as issuer), and answers
/// <see cref="Routes"/> itself.
/// </summary>
sealed class ProviderFront : IDisposable
{
    readonly LocalHttpServer _server;
    readonly HttpClient _upstream = new(new HttpClientHandler { AllowAutoRedirect = false });
    readonly string _upstreamUrl;
    public string Url => _server.Url.TrimEnd('/');
    public Dictionary<string, string> Paths { get; } = new();
    public Dictionary<string, Func<ProviderFront, HttpListenerRequest, Task<(int Status, string Json)>>> Routes { get; } = new();

    public ProviderFront(string upstream)
    {
        _upstreamUrl = upstream;
        _server = new LocalHttpServer(async (ctx, _) =>
        {
            try { await AnswerAsync(ctx); } catch { ctx.Response.StatusCode = 502; }
        }, readBody: false);
    }

    public Task<HttpResponseMessage> ForwardAsync(HttpMethod method, string pathAndQuery, string? authorization, HttpContent? content = null)
    {
        var request = new HttpRequestMessage(method, _upstreamUrl + pathAndQuery) { Content = content };
        request.Headers.Host = new Uri(Url).Authority;
        if (authorization is not null) request.Headers.TryAddWithoutValidation("Authorization", authorization);
        return _upstream.SendAsync(request);
    }

    async Task AnswerAsync(HttpListenerContext ctx)
    {
        var r = ctx.Request;
        var path = r.Url!.AbsolutePath;
        if (Routes.TryGetValue(path, out var route))
        {
            var (status, json) = await route(this, r);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json";
            await ctx.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(json));
            return;
        }
        HttpContent? content = null;
        if (r.HasEntityBody)
        {
            var body = new MemoryStream();
            await r.InputStream.CopyToAsync(body);
            content = new ByteArrayContent(body.ToArray());
            content.Headers.ContentType = MediaTypeHeaderValue.Parse(r.ContentType!);
        }
        using var response = await ForwardAsync(new HttpMethod(r.HttpMethod), (Paths.GetValueOrDefault(path) ?? path) + r.Url.Query, r.Headers["Authorization"], content);
        ctx.Response.StatusCode = (int)response.StatusCode;
        if (response.Headers.Location is { } location) ctx.Response.RedirectLocation = location.ToString();
        if (response.Content.Headers.ContentType is { } type) ctx.Response.ContentType = type.ToString();
        await ctx.Response.OutputStream.WriteAsync(await response.Content.ReadAsByteArrayAsync());
    }

    public void Dispose() => _server.Dispose();
}
