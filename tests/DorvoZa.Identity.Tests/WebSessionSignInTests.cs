using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using DorvoZa.Cloud.Extensions;
using DorvoZa.UI.Server;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using ClientAuthService = DorvoZa.UI.Client.Services.AuthService;
using ClientAuthState = DorvoZa.UI.Client.Services.AuthState;

namespace DorvoZa.Identity.Tests;

/// <summary>
/// The local web service's /auth session routes on the running broker, and the desktop client
/// (DorvoZa.UI.Client.Services.AuthService) signing in through its system browser against the
/// provider stand-in and then to those routes.
/// </summary>
[Collection("broker")]
public class WebSessionSignInTests
{
    static readonly string DataHome = Directory.CreateTempSubdirectory("dorvoza-websession-").FullName;
    static string CachePath => Path.Combine(DataHome, "DorvoZa", "auth.json");
    readonly ProviderFixture _provider;

    public WebSessionSignInTests(ProviderFixture provider)
    {
        _provider = provider;
        // The client reads its provider from the same setting as the broker; its cache lives under
        // the test's own data folder.
        Environment.SetEnvironmentVariable("Oidc__Authority", provider.Authority);
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataHome);
    }

    /// <summary>Access and ID token of the provider stand-in for the broker's client id.</summary>
    async Task<(string Access, string Id)> ProviderTokensAsync()
    {
        using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        const string redirect = "http://127.0.0.1:1/cb";
        var authorize = await http.GetAsync($"{_provider.Authority}/authorize?response_type=code&client_id=dorvoza-identity&redirect_uri={redirect}&scope=openid%20profile%20email%20roles&code_challenge=plain-verifier&code_challenge_method=plain");
        var code = authorize.Headers.Location!.Query.TrimStart('?').Split('&').Select(p => p.Split('=')).First(p => p[0] == "code")[1];
        var token = await http.PostAsync($"{_provider.Authority}/token", new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["grant_type"] = "authorization_code", ["client_id"] = "dorvoza-identity", ["code"] = Uri.UnescapeDataString(code),
            ["redirect_uri"] = redirect, ["code_verifier"] = "plain-verifier",
        }));
        var json = JsonDocument.Parse(await token.Content.ReadAsStringAsync()).RootElement;
        return (json.GetProperty("access_token").GetString()!, json.GetProperty("id_token").GetString()!);
    }

    static async Task<HttpResponseMessage> SendAsync(Broker broker, HttpMethod method, string path, string? bearer = null, string? ticket = null)
    {
        var request = new HttpRequestMessage(method, path);
        if (method == HttpMethod.Post) request.Content = JsonContent.Create(new { rememberMe = true });
        if (bearer is not null) request.Headers.Authorization = new("Bearer", bearer);
        if (ticket is not null) request.Headers.Add("Cookie", $"DorvoZa={ticket}");
        return await broker.Http.SendAsync(request);
    }

    static async Task<JsonElement> JsonAsync(HttpResponseMessage response) =>
        JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;

    static string Ticket(HttpResponseMessage login) =>
        login.Headers.GetValues("Set-Cookie").Single().Split(';')[0]["DorvoZa=".Length..];

    static async Task<bool> AuthenticatedAsync(Broker broker, string path, string? ticket) =>
        (await JsonAsync(await SendAsync(broker, path == "/auth/status" ? HttpMethod.Get : HttpMethod.Post, path, ticket: ticket))).GetProperty("authenticated").GetBoolean();

    /// <summary>The broker's HTTPS port: the session cookie is Secure, so the desktop client talks HTTPS.</summary>
    static HttpClient HttpsClient(Broker broker, HttpMessageHandler? handler = null)
    {
        var port = File.ReadAllText($"/proc/{broker.Process.Id}/environ").Split('\0').First(v => v.StartsWith("Oidc__HttpsPort="))["Oidc__HttpsPort=".Length..];
        return new HttpClient(handler ?? TrustingHandler(), disposeHandler: false) { BaseAddress = new Uri($"https://127.0.0.1:{port}") };
    }

    static HttpClientHandler TrustingHandler() => new() { ServerCertificateCustomValidationCallback = (_, _, _, _) => true };

    // ---- jobs ----

    [Fact]
    public async Task Service_routes_open_a_cookie_session_for_a_signed_in_user_and_report_and_restore_it()
    {
        await using var broker = await Broker.StartAsync(_provider);
        var (access, idToken) = await ProviderTokensAsync();

        var login = await SendAsync(broker, HttpMethod.Post, "/auth/login", bearer: idToken);
        Assert.Equal(HttpStatusCode.OK, login.StatusCode);
        Assert.True((await JsonAsync(login)).GetProperty("authenticated").GetBoolean());
        var cookie = login.Headers.GetValues("Set-Cookie").Single().ToLowerInvariant();
        Assert.Contains("httponly", cookie);
        Assert.Contains("secure", cookie);
        Assert.Contains("samesite=none", cookie);

        var status = await JsonAsync(await SendAsync(broker, HttpMethod.Get, "/auth/status", ticket: Ticket(login)));
        Assert.True(status.GetProperty("authenticated").GetBoolean());
        Assert.Equal("demo-user", status.GetProperty("displayName").GetString());
        Assert.True(await AuthenticatedAsync(broker, "/auth/restore", Ticket(login)));
        // The user's first name and role come from the access token's JWT claims.
        var user = await JsonAsync(await SendAsync(broker, HttpMethod.Get, "/auth/user", bearer: access));
        Assert.Equal("demo-user", user.GetProperty("firstName").GetString());
        Assert.Equal("Partner", user.GetProperty("roles").EnumerateArray().Single().GetProperty("item2").GetString());
    }

    [Fact]
    public async Task Desktop_client_signs_in_in_the_browser_then_opens_restores_and_ends_the_service_session()
    {
        await using var broker = await Broker.StartAsync(_provider);
        using var browser = new SystemBrowserOnPath();
        using var user = new HttpClient();
        using var handler = TrustingHandler();
        var http = HttpsClient(broker, handler);
        var client = new ClientAuthService(http);
        var changes = 0;
        client.AuthChanged += () => changes++;

        var login = client.LoginAsync();
        Assert.True((await user.GetAsync(await browser.NextUrlAsync(login))).IsSuccessStatusCode);
        var result = await login;

        Assert.Equal(ClientAuthState.SignedIn, result.State);
        Assert.Equal(ClientAuthState.SignedIn, client.State);
        Assert.Equal("demo-user", result.UserInfo!.FindFirst("sub")!.Value);
        Assert.Equal(("demo-user", "demo-user@example.test"), (client.DisplayName, client.Email));
        Assert.Contains("demo-user@example.test", File.ReadAllText(CachePath));
        Assert.Equal(1, changes);
        // A new client over the same cookie jar finds the session again.
        var next = new ClientAuthService(HttpsClient(broker, handler));
        Assert.True(await next.TryRestoreSessionAsync());
        Assert.Equal(ClientAuthState.SignedIn, next.State);
        Assert.Equal(http.DefaultRequestHeaders.Authorization!.Parameter, await next.TryGetAccessTokenAsync());

        // Sign-out ends the sign-in at the provider, then the service session and its cookie.
        var ticket = handler.CookieContainer.GetCookies(http.BaseAddress!)["DorvoZa"]!.Value;
        var logout = next.LogoutAsync();
        Assert.True((await user.GetAsync(await browser.NextUrlAsync(logout))).IsSuccessStatusCode);
        await logout;
        Assert.Equal(ClientAuthState.SignedOut, next.State);
        Assert.Null(handler.CookieContainer.GetCookies(http.BaseAddress!)["DorvoZa"]);
        Assert.False(await AuthenticatedAsync(broker, "/auth/status", ticket));
        Assert.False(await AuthenticatedAsync(broker, "/auth/restore", ticket));
        Assert.Equal(HttpStatusCode.Unauthorized, (await SendAsync(broker, HttpMethod.Get, "/auth/token", ticket: ticket)).StatusCode);
    }

    [Fact]
    public async Task Profile_sync_provisions_the_bearer_user_in_the_cloud_under_its_subject()
    {
        // The /auth routes and the bearer scheme as Program.Broker joins them, in this process, so the cloud
        // stand-in they call can be read back.
        var builder = WebApplication.CreateBuilder();
        builder.WebHost.UseUrls($"http://127.0.0.1:{Paths.FreePort()}");
        AuthEndpoints.AddAuthEndpoints(builder.Services);
        builder.Services.AddAuthentication().AddJwtBearer(o => (o.Authority, o.Audience, o.RequireHttpsMetadata, o.MapInboundClaims) = (_provider.Authority, "dorvoza-identity", false, false));
        await using var app = builder.Build();
        AuthEndpoints.Map(app);
        await app.StartAsync();
        using var http = new HttpClient { BaseAddress = new Uri(app.Urls.Single()) };
        http.DefaultRequestHeaders.Authorization = new("Bearer", (await ProviderTokensAsync()).Access);

        var sync = await http.PostAsJsonAsync("/auth/sync-user", new { sub = "someone-else", email = "ann@example.test", displayName = "Ann" });

        Assert.Equal(HttpStatusCode.OK, sync.StatusCode);
        Assert.Equal("ann@example.test", CloudClient.FindUser("demo-user")?.Email);
        Assert.Null(CloudClient.FindUser("someone-else"));
    }

    // ---- session rules ----

    [Fact]
    public async Task No_bearer_no_login_and_no_or_unknown_ticket_no_session()
    {
        await using var broker = await Broker.StartAsync(_provider);

        Assert.Equal(HttpStatusCode.Unauthorized, (await SendAsync(broker, HttpMethod.Post, "/auth/login")).StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, (await SendAsync(broker, HttpMethod.Post, "/auth/login", bearer: "not-a-token")).StatusCode);
        Assert.False(await AuthenticatedAsync(broker, "/auth/status", null));
        Assert.False(await AuthenticatedAsync(broker, "/auth/restore", null));
        Assert.False(await AuthenticatedAsync(broker, "/auth/status", "unknown-ticket"));
        Assert.False(await AuthenticatedAsync(broker, "/auth/restore", "unknown-ticket"));
    }

    [Fact]
    public async Task A_new_login_from_the_same_browser_ends_its_earlier_ticket()
    {
        await using var broker = await Broker.StartAsync(_provider);
        var (access, _) = await ProviderTokensAsync();
        var first = Ticket(await SendAsync(broker, HttpMethod.Post, "/auth/login", bearer: access));

        var second = Ticket(await SendAsync(broker, HttpMethod.Post, "/auth/login", bearer: access, ticket: first));

        Assert.NotEqual(first, second);
        Assert.False(await AuthenticatedAsync(broker, "/auth/status", first));
        Assert.True(await AuthenticatedAsync(broker, "/auth/status", second));
    }

    // ---- client restore branches ----

    [Fact]
    public async Task Client_restore_falls_back_to_the_cached_identity_only_when_the_service_is_unreachable()
    {
        var unreachable = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{Paths.FreePort()}") };
        Directory.CreateDirectory(Path.GetDirectoryName(CachePath)!);

        File.Delete(CachePath);
        var offline = new ClientAuthService(unreachable);
        Assert.False(await offline.TryRestoreSessionAsync());
        Assert.Equal(ClientAuthState.NoConnection, offline.State);
        Assert.False(await offline.CheckAuthenticatedAsync());   // no polling once offline

        // A signed-in reply keeps the identity in auth.json; an offline start shows it from there.
        using (var service = new LocalHttpServer((ctx, _) => LocalHttpServer.Reply(ctx, 200, new { authenticated = true, displayName = "Ann", email = "ann@example.test" })))
            Assert.True(await new ClientAuthService(new HttpClient { BaseAddress = new Uri(service.Url) }).TryRestoreSessionAsync());
        var cached = new ClientAuthService(unreachable);
        Assert.True(await cached.TryRestoreSessionAsync());
        Assert.Equal((ClientAuthState.SignedIn, "Ann", "ann@example.test"), (cached.State, cached.DisplayName, cached.Email));

        // A reachable service that knows no session signs the client out and drops the cache.
        await using var broker = await Broker.StartAsync(_provider);
        var rejected = new ClientAuthService(HttpsClient(broker));
        Assert.False(await rejected.TryRestoreSessionAsync());
        Assert.Equal(ClientAuthState.SignedOut, rejected.State);
        Assert.False(File.Exists(CachePath));
    }
}
