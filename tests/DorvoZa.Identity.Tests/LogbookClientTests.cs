using System.IdentityModel.Tokens.Jwt;
using System.IO.Pipes;
using System.Security.Claims;
using System.Text.Json;
using DorvoZa.Identity.Configuration;
using DorvoZa.Identity.Errors;
using DorvoZa.Identity.Models;
using DorvoZa.Identity.Services;
using Microsoft.AspNetCore.WebUtilities;

namespace DorvoZa.Identity.Tests;

/// <summary>
/// The loopback OIDC login and the logbook clients against the provider stand-in. The logbook service is a
/// <see cref="ProviderFront"/> route on 127.0.0.1 (IdentityServiceOptions.BaseServerAddress points at it), the
/// logbook host behind the named pipe is a pipe server in the test. config.json and preferences.json go under a
/// temporary XDG_CONFIG_HOME (ApplicationData); the browser is a fake xdg-open.
/// </summary>
[Collection("broker")]
public sealed class LogbookClientTests : IDisposable
{
    readonly ProviderFixture _provider;
    readonly string? _configHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
    readonly string _baseServer = IdentityServiceOptions.BaseServerAddress;
    readonly SystemBrowserOnPath _browser = new();
    static readonly HttpClient User = new();

    public LogbookClientTests(ProviderFixture provider)
    {
        _provider = provider;
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory("dorvoza-logbook-config-").FullName);
    }

    public void Dispose()
    {
        _browser.Dispose();
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _configHome);
        IdentityServiceOptions.BaseServerAddress = _baseServer;
    }

    static string ConfigFile => Path.Combine(ConfigurationService.AppDirectory, "config.json");

    LoopbackIdentityService Loopback(AppConfiguration config) =>
        new(new ApiClientService($"{_provider.Authority}/userinfo"), new SettingsService(config));

    // ─── Loopback login (LoopbackIdentityService, ProcessBrowser, OidcLoopbackHandler, ConfigurationService) ───

    [Fact]
    public async Task Login_sends_the_hashed_nonce_and_signs_in_only_when_the_token_echoes_it()
    {
        var config = new AppConfiguration { AuthorityUrl = _provider.Authority, ClientId = "logbook-admin", AdminEmail = "admin@example.org" };

        for (var i = 0; i < 2; i++)   // twice in a row: the process keeps one nonce
        {
            var login = Loopback(config).LoginAsync(CancellationToken.None);
            var start = await _browser.NextUrlAsync(login);
            Assert.Equal("admin@example.org", QueryHelpers.ParseQuery(new Uri(start).Query)["login_hint"]);
            Assert.Contains("Authentication Successful", await User.GetStringAsync(start));
            var session = await login;
            Assert.Equal("demo-user", session.Profile.GetProperty("sub").GetString());
            Assert.Equal(session.AccessToken, (await ConfigurationService.LoadConfigurationAsync()).AccessToken);
        }

        var refused = Loopback(config).LoginAsync(CancellationToken.None);
        var url = await _browser.NextUrlAsync(refused);
        await User.GetStringAsync(url.Replace(QueryHelpers.ParseQuery(new Uri(url).Query)["nonce"]!, "another-nonce"));
        Assert.Equal("Security Fault: Invalid Nonce", (await Assert.ThrowsAsync<Exception>(() => refused)).Message);
    }

    [Fact]
    public async Task Silent_login_refreshes_loads_the_profile_and_saves_the_new_tokens()
    {
        var tokens = await StandInTokens.GetAsync(_provider.Authority, "logbook-admin", "openid offline_access");
        var config = new AppConfiguration { AuthorityUrl = _provider.Authority, ClientId = "logbook-admin", RefreshToken = tokens.RefreshToken };

        var session = await Loopback(config).LoginSilentAsync(CancellationToken.None);

        Assert.Equal("demo-user", session!.Profile.GetProperty("sub").GetString());
        Assert.NotEqual(tokens.RefreshToken, session.RefreshToken);
        var saved = await ConfigurationService.LoadConfigurationAsync();
        Assert.Equal((session.AccessToken, session.RefreshToken, _provider.Authority), (saved.AccessToken, saved.RefreshToken, saved.AuthorityUrl));
    }

    [Fact]
    public async Task Silent_login_needs_a_live_refresh_token()
    {
        Assert.Null(await Loopback(new AppConfiguration { AuthorityUrl = _provider.Authority, ClientId = "c" }).LoginSilentAsync(CancellationToken.None));

        var ex = await Assert.ThrowsAsync<Exception>(() => Loopback(new AppConfiguration
        {
            AuthorityUrl = _provider.Authority, ClientId = "c", RefreshToken = "never-issued",
        }).LoginSilentAsync(CancellationToken.None));
        Assert.Equal("Silent login failed: refresh token is unknown, rotated or not issued to this client", ex.Message);
        Assert.False(File.Exists(ConfigFile));

        // a refresh answer whose identity token carries no signature is refused
        var unsigned = new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken(claims: [new Claim("sub", "demo-user")]));
        using var forger = new ProviderFront(_provider.Authority)
        {
            Routes =
            {
                ["/token"] = (_, _) => Task.FromResult((200, JsonSerializer.Serialize(new { access_token = "at", refresh_token = "rt-2", id_token = unsigned, token_type = "Bearer", expires_in = 3600 }))),
                ["/userinfo"] = (_, _) => Task.FromResult((200, "{\"sub\":\"demo-user\"}")),
            },
        };
        var forged = new LoopbackIdentityService(new ApiClientService(forger.Url + "/userinfo"),
            new SettingsService(new AppConfiguration { AuthorityUrl = forger.Url, ClientId = "c", RefreshToken = "rt-1" }));
        Assert.StartsWith("Silent login failed:", (await Assert.ThrowsAsync<Exception>(() => forged.LoginSilentAsync(CancellationToken.None))).Message);
        Assert.False(File.Exists(ConfigFile));
    }

    [Fact]
    public async Task Loopback_handler_stops_waiting_when_cancelled()
    {
        using var handler = new OidcLoopbackHandler();
        using var cts = new CancellationTokenSource();
        var wait = handler.WaitForCallbackAsync(cts.Token);
        cts.Cancel();

        var ex = await Assert.ThrowsAnyAsync<Exception>(() => wait.WaitAsync(TimeSpan.FromSeconds(5)));
        Assert.IsNotType<TimeoutException>(ex);
    }

    [Fact]
    public async Task Configuration_falls_back_to_defaults_for_a_missing_or_broken_file()
    {
        Assert.Null((await ConfigurationService.LoadConfigurationAsync()).ClientId);
        await ConfigurationService.SaveConfigurationAsync(new AppConfiguration { ClientId = "c1", AdminEmail = "a@example.org" });
        Assert.Contains("\n", File.ReadAllText(ConfigFile));   // written indented
        Assert.Equal("a@example.org", (await ConfigurationService.LoadConfigurationAsync()).AdminEmail);

        File.WriteAllText(ConfigFile, "{ broken");
        Assert.Null((await ConfigurationService.LoadConfigurationAsync()).ClientId);
        File.WriteAllText(ConfigFile, "null");
        Assert.NotNull(await ConfigurationService.LoadConfigurationAsync());
    }

    // ─── Logbooks (IdentityService: ListLogbooks over the pipe, UpdateLogbooks from the service) ───

    [Fact]
    public async Task ListLogbooks_asks_the_logbook_host_over_the_named_pipe()
    {
        var name = "dorvoza-logbook-" + Guid.NewGuid().ToString("N");
        await using var server = new NamedPipeServerStream(name, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
        var host = Task.Run(async () =>
        {
            await server.WaitForConnectionAsync();
            using var reader = new StreamReader(server, leaveOpen: true);
            var request = await reader.ReadLineAsync();
            await using var writer = new StreamWriter(server, leaveOpen: true) { AutoFlush = true };
            await writer.WriteLineAsync("[{\"id\":7,\"slug\":\"north\",\"title\":\"North field\",\"ApiKey\":\"k\"}]");
            return request;
        });
        var service = new IdentityService(new IdentityServiceOptions(), new NamedPipeClientService(name));

        var result = await service.ListLogbooks();

        Assert.Equal("GetLogbooks", await host);
        Assert.True(result.IsValid);
        var logbook = Assert.Single(result.Value!);
        Assert.Equal((7, "north", "North field", null), (logbook.Id, logbook.Slug, logbook.Title, logbook.ApiKey));
    }

    [Fact]
    public async Task ListLogbooks_fails_when_no_logbook_host_listens()
    {
        var result = await new IdentityService(new IdentityServiceOptions(), new NamedPipeClientService("dorvoza-logbook-none", 200)).ListLogbooks();

        Assert.False(result.IsValid);
        Assert.Equal(SocketErrors.FailedToGetLogbooks, result.Error);
    }

    ProviderFront LogbookService(List<string?> bearers) => new(_provider.Authority)
    {
        Routes =
        {
            ["/api/logbooks/users/demo-user"] = (front, r) =>
            {
                bearers.Add(r.Headers["Authorization"]);
                return Task.FromResult((200, "[{\"id\":3,\"slug\":\"s\",\"title\":\"Ridge\"},{\"id\":4,\"title\":\"Valley\"}]"));
            },
        },
    };

    IdentityService Logbooks(string scope = "openid profile logbook offline_access") => new(new IdentityServiceOptions
    {
        Authority = _provider.Authority, ClientId = "logbook-desktop", Scope = scope,
    }, new NamedPipeClientService("dorvoza-logbook-none", 200));

    [Fact]
    public async Task UpdateLogbooks_reuses_an_unexpired_saved_token()
    {
        var bearers = new List<string?>();
        using var service = LogbookService(bearers);
        IdentityServiceOptions.BaseServerAddress = service.Url;
        var token = (await StandInTokens.GetAsync(_provider.Authority, "logbook-desktop", "openid logbook")).AccessToken;
        new UserPreferences { AccessToken = token, ExpAT = DateTime.UtcNow.AddMinutes(10) }.Save();

        var result = await Logbooks().UpdateLogbooks();

        Assert.True(result.IsValid);
        Assert.Equal(new[] { "Ridge", "Valley" }, result.Value!.Select(l => l.Title));
        Assert.Equal($"{service.Url}/logbook/3", result.Value![0].Location);
        Assert.Equal($"Bearer {token}", Assert.Single(bearers));
    }

    [Fact]
    public async Task UpdateLogbooks_signs_in_when_the_saved_token_expired_and_saves_the_new_one()
    {
        var bearers = new List<string?>();
        using var service = LogbookService(bearers);
        IdentityServiceOptions.BaseServerAddress = service.Url;
        new UserPreferences { AccessToken = "old", ExpAT = DateTime.UtcNow.AddMinutes(-1) }.Save();

        var update = Logbooks().UpdateLogbooks();
        Assert.True((await User.GetAsync(await _browser.NextUrlAsync(update))).IsSuccessStatusCode);
        var result = await update;

        Assert.Equal(2, result.Value!.Length);
        var prefs = UserPreferences.Load();
        Assert.Equal($"Bearer {prefs.AccessToken}", Assert.Single(bearers));
        Assert.NotNull(prefs.RefreshToken);
        Assert.InRange(prefs.ExpAT, DateTime.UtcNow.AddMinutes(55), DateTime.UtcNow.AddMinutes(61));
    }

    [Fact]
    public async Task UpdateLogbooks_reports_a_failed_login_and_a_token_without_the_logbook_scope()
    {
        var bearers = new List<string?>();
        using var service = LogbookService(bearers);
        IdentityServiceOptions.BaseServerAddress = service.Url;

        var refused = Logbooks().UpdateLogbooks();
        var state = QueryHelpers.ParseQuery(new Uri(await _browser.NextUrlAsync(refused)).Query)["state"];
        await User.GetAsync($"http://127.0.0.1:45000/sso?error=access_denied&state={state}");
        var failed = await refused;
        Assert.Equal((false, SocketErrors.LoginFailed, "access_denied"), (failed.IsValid, failed.Error, failed.Message));
        Assert.Null(UserPreferences.Load().AccessToken);

        var noScope = Logbooks("openid profile").UpdateLogbooks();
        Assert.True((await User.GetAsync(await _browser.NextUrlAsync(noScope))).IsSuccessStatusCode);
        var empty = await noScope;
        Assert.Equal((false, SocketErrors.FailedToGetLogbooks), (empty.IsValid, empty.Error));
        Assert.Empty(bearers);
        Assert.NotNull(UserPreferences.Load().AccessToken);   // kept for the next call even though nothing was fetched
    }
}
