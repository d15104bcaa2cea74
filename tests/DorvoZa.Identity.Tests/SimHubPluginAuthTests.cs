using System.Net;
using System.Text.Json;
using DorvoZa.Identity.SimHubPerformanceService.Helpers;
using DorvoZa.SimHub.Identity.Client;
using SimHubAuth = DorvoZa.SimHub.Identity.Client.DorvoZaAuthenticationService;
using PkceAuth = DorvoZa.Identity.DorvoZaAuthenticationService;

namespace DorvoZa.Identity.Tests;

/// <summary>The two SimHub authentication services, the credential file and the settings interop.</summary>
[Collection("broker")]
public class SimHubPluginAuthTests : IDisposable
{
    readonly ProviderFixture _provider;
    readonly LocalHttpServer _server;
    int _status = 200;
    static readonly string CredentialFile = Path.Combine(Path.GetDirectoryName(typeof(PkceAuth).Assembly.Location)!, "Assets", "Cache", "auth.dat");
    static readonly string SettingsFile = Path.Combine(AppContext.BaseDirectory, "PluginsData", "Common", "GeneralSettings.json");

    public SimHubPluginAuthTests(ProviderFixture provider)
    {
        _provider = provider;
        AdminModePlugin.Instance.Settings = new AdminModePlugin.PluginSettings { AccessToken = "old-at", RefreshToken = "old-rt", IdentityToken = "old-id" };
        new CredentialFileStore().ClearCredentials();
        if (File.Exists(SettingsFile)) File.Delete(SettingsFile);
        _server = new LocalHttpServer(async (ctx, body) =>
        {
            if (_status != 200) { await LocalHttpServer.Reply(ctx, _status); return; }
            await (ctx.Request.Url!.AbsolutePath switch
            {
                "/api/auth/authenticate" or "/api/auth/refresh" or "/api/auth/team" => LocalHttpServer.Reply(ctx, 200, new
                {
                    accessToken = "new-at", refreshToken = "new-rt", idToken = "new-id", userId = "u1", userName = "Driver",
                    team = JsonDocument.Parse(body).RootElement.TryGetProperty("team", out var t) ? t.GetString() : "Red",
                    expiresAt = DateTimeOffset.UtcNow.AddHours(1)
                }),
                "/api/performances/query" => LocalHttpServer.Reply(ctx, 200, new { performances = new object[] { new { lap = 1 }, new { lap = 2 } } }),
                "/api/performances/laps" => LocalHttpServer.Reply(ctx, 200, new[] { 91.5, 90.25 }),
                "/updates/plugin.zip" => Zip(ctx),
                _ => LocalHttpServer.Reply(ctx, 404),
            });
        });
    }

    public void Dispose() => _server.Dispose();

    static async Task Zip(HttpListenerContext ctx)
    {
        ctx.Response.ContentLength64 = 200_000;
        await ctx.Response.OutputStream.WriteAsync(new byte[200_000]);
    }

    SimHubAuth Service() => new(_server.Url);

    [Fact]
    public async Task Authenticate_stores_the_tokens_in_file_settings_and_memory()
    {
        var service = Service();

        var result = await service.AuthenticateAsync("Dashboard");

        Assert.Equal("Driver", result.UserName);
        var request = _server.Requests.Single();
        Assert.Equal("Dashboard", request.Headers["X-Caller"]);
        Assert.Contains("old-rt", request.Body);
        Assert.Equal(("new-at", "new-rt", "new-id"), (service.CachedAccessToken, service.CachedRefreshToken, service.CachedIdToken));
        Assert.True(service.HasCachedToken);
        var saved = JsonDocument.Parse(File.ReadAllText(SettingsFile)).RootElement;
        Assert.Equal("new-at", saved.GetProperty("AccessToken").GetString());
        Assert.Equal("Red", saved.GetProperty("UserTeam").GetString());
    }

    [Fact]
    public async Task Authenticate_failure_is_rethrown_and_stores_nothing()
    {
        _status = 401;
        await Assert.ThrowsAsync<HttpRequestException>(() => Service().AuthenticateAsync("Dashboard"));
        Assert.False(File.Exists(CredentialFile));
        Assert.Equal("old-at", AdminModePlugin.Instance.Settings.AccessToken);
    }

    [Fact]
    public async Task Refresh_sends_the_identity_token_and_replaces_the_tokens()
    {
        var service = Service();
        Assert.True(await service.RefreshTokenAsync("Overlay"));
        Assert.Contains("old-id", _server.Requests.Single().Body);
        Assert.Equal("new-rt", AdminModePlugin.Instance.Settings.RefreshToken);
        Assert.Equal("new-at", service.CachedAccessToken);
    }

    [Fact]
    public async Task Refused_refresh_gives_false_and_keeps_the_tokens()
    {
        _status = 500;
        var service = Service();
        Assert.False(await service.RefreshTokenAsync("Overlay"));
        Assert.Equal("old-at", service.CachedAccessToken);
        Assert.False(File.Exists(CredentialFile));
    }

    [Fact]
    public async Task Change_team_returns_the_answer_without_storing_it()
    {
        var result = await Service().ChangeTeamAsync("Dashboard", "Blue");
        Assert.Equal("Blue", result!.Team);
        Assert.Null(AdminModePlugin.Instance.Settings.UserTeam);
    }

    [Fact]
    public async Task Performance_calls_carry_the_access_token()
    {
        var service = Service();
        var performances = await service.GetPerformancesAsync("Dashboard", new GetPerformancesRequest());
        var laps = await service.DownloadJsonAsync<double[]>("laps");

        Assert.Equal(2, performances!.Performances.Count);
        Assert.Equal([91.5, 90.25], laps!);
        Assert.All(_server.Requests, r => Assert.Equal("Bearer old-at", r.Headers["Authorization"]));
        Assert.Equal("/api/performances/laps", _server.Requests[1].Path);
    }

    [Fact]
    public async Task Download_update_reports_progress_to_the_end()
    {
        var progress = new List<double>();
        var data = await Service().DownloadUpdateAsync("updates/plugin.zip", new SyncProgress(progress.Add));
        Assert.Equal(200_000, data.Length);
        Assert.Equal(1.0, progress.Last());
        Assert.True(progress.Count > 1);
    }

    [Fact]
    public async Task Clear_tokens_removes_file_settings_and_memory()
    {
        var service = Service();
        await service.AuthenticateAsync("Dashboard");

        service.ClearTokens();

        Assert.False(File.Exists(CredentialFile));
        Assert.False(service.HasCachedToken);
        Assert.Null(service.CachedAccessToken);
    }

    [Fact]
    public void Credential_file_is_obfuscated_and_checked_against_its_hash_and_expiry()
    {
        var store = new CredentialFileStore();
        store.SaveCredentials(new CachedCredentials { AccessToken = "at", RefreshToken = "rt", ExpiresAt = DateTimeOffset.UtcNow.AddHours(1) });

        Assert.DoesNotContain("at", File.ReadAllText(CredentialFile));
        Assert.True(store.HasValidCredentials("at", null));
        Assert.False(store.HasValidCredentials("other", "other"));

        var bytes = File.ReadAllBytes(CredentialFile);
        var json = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(string.Concat(bytes.Select(b => (char)(b ^ 0xAA)))));
        var tampered = json.Replace("\"UserName\":null", "\"UserName\":\"x\"");
        File.WriteAllBytes(CredentialFile, Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(tampered)).Select(c => (byte)(c ^ 0xAA)).ToArray());
        Assert.False(store.HasValidCredentials("at", null));

        store.SaveCredentials(new CachedCredentials { AccessToken = "at", ExpiresAt = DateTimeOffset.UtcNow.AddMinutes(-1) });
        Assert.False(store.HasValidCredentials("at", null));
        Assert.Null(new CredentialFileStore().LoadCachedCredentials() is { } c && c.ExpiresAt > DateTimeOffset.UtcNow ? c : null);
    }

    [Fact]
    public void Credential_check_with_no_token_given_accepts_any_stored_one_unexpired()
    {
        var store = new CredentialFileStore();
        store.SaveCredentials(new CachedCredentials { RefreshToken = "rt", ExpiresAt = DateTimeOffset.UtcNow.AddHours(1) });
        Assert.True(store.HasValidCredentials("Plugin", null!, null));
        Assert.False(store.HasValidCredentials("rt", null));
    }

    [Fact]
    public void Interop_writes_the_tokens_to_the_settings_and_reads_them_back()
    {
        var interop = new InteropApi(new Login());
        interop.UpdateTokens("id-1", "at-1", "rt-1");

        var secrets = interop.GetAccessToken();

        Assert.Equal(("at-1", "rt-1", "id-1"), (secrets.AccessToken, secrets.RefreshToken, secrets.IdentityToken));
        Assert.Equal("at-1", JsonDocument.Parse(File.ReadAllText(SettingsFile)).RootElement.GetProperty("AccessToken").GetString());
    }

    sealed class Garbage : IInteropApi
    {
        public string GetAccessToken() => "not json";
        public string SaveAccessToken(string i, string a, string r) => "1";
    }

    [Fact]
    public void Interop_gives_empty_secrets_for_an_unreadable_answer()
    {
        Assert.Null(new InteropApi(new Garbage()).GetAccessToken().AccessToken);
    }

    [Fact]
    public async Task Pkce_sign_in_at_the_provider_writes_the_tokens_to_the_settings()
    {
        using var browserOnPath = new SystemBrowserOnPath();
        var service = new PkceAuth(_provider.Authority);
        var login = service.AuthenticateAsync();
        using (var browser = new HttpClient())
            Assert.True((await browser.GetAsync(await browserOnPath.NextUrlAsync(login))).IsSuccessStatusCode);
        await login;

        Assert.Equal(3, AdminModePlugin.Instance.Settings.IdentityToken!.Split('.').Length);
        Assert.Equal(AdminModePlugin.Instance.Settings.IdentityToken, service.GetCachedIdToken());
        Assert.Equal(AdminModePlugin.Instance.Settings.AccessToken, service.CachedAccessToken);
        Assert.Equal(AdminModePlugin.Instance.Settings.AccessToken, new CredentialFileStore().LoadCachedCredentials()!.AccessToken);

        var refused = service.AuthenticateAsync();
        await browserOnPath.NextUrlAsync(refused);
        using (var browser = new HttpClient())
            await browser.GetAsync("http://localhost:47621/callback?error=access_denied");
        Assert.Equal("access_denied", (await Assert.ThrowsAsync<Exception>(() => refused)).Message);
    }

    sealed class SyncProgress(Action<double> report) : IProgress<double>
    {
        public void Report(double value) => report(value);
    }
}
