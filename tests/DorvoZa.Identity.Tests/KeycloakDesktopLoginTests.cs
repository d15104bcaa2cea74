using System.IdentityModel.Tokens.Jwt;
using System.Net;
using System.Security.Claims;
using System.Text.Json;
using Microsoft.AspNetCore.WebUtilities;

namespace DorvoZa.Identity.Tests;

/// <summary>
/// The Keycloak desktop client. <see cref="Globals"/> points it at a Keycloak-shaped front on 127.0.0.1
/// (<see cref="ProviderFront"/>: /realms/dorvoza/protocol/openid-connect/auth and /token passed on to the provider
/// stand-in). The browser is a fake xdg-open that the test follows; the token cache goes to a temporary folder.
/// </summary>
[Collection("broker")]
public sealed class KeycloakDesktopLoginTests : IDisposable
{
    static readonly HttpClient Browser = new();
    readonly ProviderFront _keycloak;
    readonly SystemBrowserOnPath _browser = new();
    readonly (string, string, string, string, string) _saved = (Globals.Local_authority, Globals.Local_client_id, Globals.Redirect_uri, Globals.Scopes, Globals.gRoaming);

    public KeycloakDesktopLoginTests(ProviderFixture provider)
    {
        _keycloak = new ProviderFront(provider.Authority)
        {
            Paths =
            {
                ["/realms/dorvoza/protocol/openid-connect/auth"] = "/authorize",
                ["/realms/dorvoza/protocol/openid-connect/token"] = "/token",
            },
        };
        Globals.Local_authority = _keycloak.Url + "/realms/dorvoza";
        Globals.Local_client_id = "kc-desktop";
        Globals.Redirect_uri = $"http://127.0.0.1:{Paths.FreePort()}/callback";
        Globals.Scopes = "openid profile offline_access";
        Globals.gRoaming = Directory.CreateTempSubdirectory("dorvoza-keycloak-roaming-").FullName;
        Globals.Access_Token = Globals.Refresh_Token = Globals.SocketTokenJwt = Globals.AutomationStatus = null;
    }

    public void Dispose()
    {
        (Globals.Local_authority, Globals.Local_client_id, Globals.Redirect_uri, Globals.Scopes, Globals.gRoaming) = _saved;
        Globals.Access_Token = Globals.Refresh_Token = Globals.SocketTokenJwt = Globals.AutomationStatus = Globals.UserEmail = null;
        _browser.Dispose();
        _keycloak.Dispose();
    }

    string CacheFile => Path.Combine(Globals.gRoaming, SYSAFEN.SYSAFEN.IDENTITY, "token_cache.json");

    /// <summary>Plays the user: follows the login URL the code opened (the provider redirects to the callback).</summary>
    async Task<HttpResponseMessage> LogInAsync(Task pending) => await Browser.GetAsync(await _browser.NextUrlAsync(pending));

    // ---- Interactive + Refresh ----

    [Fact]
    public async Task Interactive_signs_in_at_keycloak_in_portuguese_with_pkce()
    {
        var interactive = new Interactive();

        var selection = interactive.InitSelection();
        var url = await _browser.NextUrlAsync(selection);
        var page = await Browser.GetAsync(url);

        Assert.Equal(1, await selection);
        var query = QueryHelpers.ParseQuery(new Uri(url).Query);
        Assert.StartsWith(Globals.Local_authority + "/protocol/openid-connect/auth?", url);
        Assert.Equal(("pt-BR", "S256", Globals.Redirect_uri), (query["kc_locale"].ToString(), query["code_challenge_method"].ToString(), query["redirect_uri"].ToString()));
        Assert.Contains("Login completed!", await page.Content.ReadAsStringAsync());
        Assert.Equal((Globals.Access_Token, 300), await interactive.GetAccessToken());
        Assert.Equal("demo-user", new JwtSecurityToken(Globals.Access_Token).Subject);
        Assert.NotNull(Globals.Refresh_Token);
    }

    [Fact]
    public async Task Interactive_refuses_another_state_and_a_code_the_provider_refuses()
    {
        var interactive = new Interactive();
        var selection = interactive.InitSelection();
        await _browser.NextUrlAsync(selection);
        Assert.Equal(HttpStatusCode.BadRequest, (await Browser.GetAsync(Globals.Redirect_uri + "?code=c&state=other")).StatusCode);
        Assert.Equal(0, await selection);
        Assert.Equal("Credential isn't ok!", (await Assert.ThrowsAsync<Exception>(interactive.GetAccessToken)).Message);

        selection = interactive.InitSelection();
        var state = QueryHelpers.ParseQuery(new Uri(await _browser.NextUrlAsync(selection)).Query)["state"];
        Assert.Equal(HttpStatusCode.BadRequest, (await Browser.GetAsync($"{Globals.Redirect_uri}?code=forged&state={state}")).StatusCode);
        Assert.Equal(0, await selection);
        Assert.Null(Globals.Access_Token);
    }

    [Fact]
    public async Task Refresh_swaps_the_refresh_token_and_fails_on_a_dead_one()
    {
        var selection = new Interactive().InitSelection();
        await LogInAsync(selection);
        Assert.Equal(1, await selection);
        var (first, used) = (Globals.Access_Token, Globals.Refresh_Token);

        var (token, expires) = await Refresh.GetRefreshToken();

        Assert.Equal((Globals.Access_Token, 300), (token, expires));
        Assert.NotEqual(first, token);
        Assert.NotEqual(used, Globals.Refresh_Token);
        Globals.Refresh_Token = used;
        Assert.Equal("Erro inesperado, tente novamanete mais tarde!", (await Assert.ThrowsAsync<Exception>(Refresh.GetRefreshToken)).Message);
    }

    // ---- TokenIdentity + Token cache ----

    [Fact]
    public async Task Token_identity_logs_in_once_then_serves_the_cached_token()
    {
        var get = new TokenIdentity().GetToken();
        await LogInAsync(get);
        var token = await get;

        Assert.Equal(Globals.Access_Token, token);
        Assert.True(File.Exists(CacheFile));
        Assert.Equal(token, await new TokenIdentity().GetToken().WaitAsync(TimeSpan.FromSeconds(10)));
    }

    [Fact]
    public async Task Token_identity_refreshes_an_expired_token_silently_and_opens_the_browser_when_that_fails()
    {
        var selection = new Interactive().InitSelection();
        await LogInAsync(selection);
        await selection;
        new Token().SaveTokenCache("stale", 30);   // saved one minute early: already expired
        var before = Globals.Access_Token;

        var refreshed = await new TokenIdentity().GetToken().WaitAsync(TimeSpan.FromSeconds(10));
        Assert.NotEqual(before, refreshed);
        Assert.Equal(Globals.Access_Token, refreshed);

        new Token().SaveTokenCache("stale", 30);
        Globals.Refresh_Token = "dead";
        var get = new TokenIdentity().GetToken();
        await LogInAsync(get);
        Assert.Equal(Globals.Access_Token, await get);
    }

    [Fact]
    public void Token_cache_keeps_the_token_and_reads_its_email_and_name()
    {
        var jwt = Unsigned(new Claim("email_verified", "true"), new Claim("email", "ana@example.org"), new Claim("name", "Ana"));
        new Token().SaveTokenCache(jwt, 3600);

        var cached = new Token();
        cached.LoadTokenCache();

        Assert.Equal(("ana@example.org", "Ana"), (cached.GetAccessTokenEmail(), cached.GetAccessTokenName()));
        var saved = JsonDocument.Parse(File.ReadAllText(CacheFile)).RootElement;
        Assert.InRange(saved.GetProperty("expires_at").GetInt64() - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), 3530, 3540);
        Assert.Equal("", new Token().GetAccessTokenEmail());
    }

    // ---- ServerSocket ----

    static string Unsigned(params Claim[] claims) => new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken(claims: claims));

    static async Task<HttpResponseMessage> PostToSocketAsync(string header, string value)
    {
        var url = $"http://127.0.0.1:{Globals.LocalhostHttpPort + Globals.currentClientIndex}/";
        for (var i = 0; ; i++)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, url);
            if (header != "") request.Headers.Add(header, value);
            try { return await Browser.SendAsync(request); }
            catch (HttpRequestException) when (i < 100) { await Task.Delay(100); }
        }
    }

    static void SocketOn(int timeoutMs = 20000)
    {
        Globals.LocalhostHttpPort = Paths.FreePort() - 1;
        Globals.currentClientIndex = 1;
        Globals.AutomationTimeSocket = timeoutMs;
    }

    [Fact]
    public async Task Socket_takes_the_posted_token_when_its_email_is_the_users()
    {
        SocketOn();
        Globals.UserEmail = "Ana@Example.org";
        var jwt = Unsigned(new Claim("email", "ana@example.org"), new Claim("jti", "j-1"));

        var socket = new ServerSocket().Socket("unused");
        await PostToSocketAsync("Custom-Access-Token", jwt);

        Assert.Equal(jwt + ".j-1", await socket);
    }

    [Fact]
    public async Task Socket_gives_null_for_another_email_a_status_or_no_post_in_time()
    {
        SocketOn();
        Globals.UserEmail = "ana@example.org";
        var socket = new ServerSocket().Socket("unused");
        await PostToSocketAsync("Custom-Access-Token", Unsigned(new Claim("email", "bob@example.org")));
        Assert.Null(await socket);

        SocketOn();
        Globals.SocketTokenJwt = null;
        socket = new ServerSocket().Socket("unused", emailCheck: false);
        await PostToSocketAsync("X-Custom-Access-Status", "cancelled");
        Assert.Null(await socket);
        Assert.Equal("cancelled", Globals.AutomationStatus);

        SocketOn(timeoutMs: 300);
        Assert.Null(await new ServerSocket().Socket("unused"));
        await PostToSocketAsync("", "");   // ends the web app that waited in vain
    }
}
