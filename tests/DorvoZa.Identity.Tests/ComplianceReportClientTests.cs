using System.Net;
using System.Text;
using System.Text.Json;
using DorvoZa.Identity.Data.Db;
using DorvoZa.Identity.Models;
using DorvoZa.Identity.Services;
using Microsoft.AspNetCore.WebUtilities;
using DeviceConfig = DorvoZa.Identity.IdentityConfig;
using ReportConfig = DorvoZa.Identity.Models.IdentityConfig;
using V4Config = DorvoZa.V4.Auth.IdentityConfig;
using TokenRefreshBroker = DorvoZa.V4.Auth.TokenRefreshBroker;
using V4Tokens = DorvoZa.V4.Auth.StoredTokens;

namespace DorvoZa.Identity.Tests;

/// <summary>
/// The compliance report client. Its identity server is the provider stand-in (behind <see cref="ProviderFront"/>
/// where the device grant, deactivation and the report version endpoint are answered by the test). The stand-in
/// answers authorize with a query redirect, so the test's browser posts those fields to the callback as the
/// form_post page of an identity server would. Files go under a temporary XDG_CONFIG_HOME (ApplicationData).
/// </summary>
[Collection("broker")]
public sealed class ComplianceReportClientTests : IDisposable
{
    static readonly string ConfigHome = Directory.CreateTempSubdirectory("dorvoza-compliance-config-").FullName;
    readonly string? _configHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
    readonly ProviderFixture _provider;
    static readonly HttpClient User = new(new HttpClientHandler { AllowAutoRedirect = false });

    public ComplianceReportClientTests(ProviderFixture provider)
    {
        _provider = provider;
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", ConfigHome);
        V4Config.TokensPath = Path.Combine(Directory.CreateTempSubdirectory("dorvoza-compliance-v4-").FullName, "tokens.json");
        V4Config.TokenEndpoint = $"{provider.Authority}/token";
        V4Config.ClientIdTuner = "tuner";
    }

    public void Dispose() => Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _configHome);

    /// <summary>Signs in at the stand-in, then posts code and state to the callback as a form_post page does.</summary>
    async Task<AuthResult> LoginAsync(ComplianceAuthService auth, SystemBrowserOnPath browser, bool post = true)
    {
        var login = auth.LoginAsync();
        var start = await browser.NextUrlAsync(login);
        Assert.Equal("form_post", QueryHelpers.ParseQuery(new Uri(start).Query)["response_mode"]);
        var redirect = (await User.GetAsync(start)).Headers.Location!;
        var callback = redirect.GetLeftPart(UriPartial.Path);
        var fields = QueryHelpers.ParseQuery(redirect.Query).ToDictionary(p => p.Key, p => p.Value.ToString());
        var page = post ? await User.PostAsync(callback, new FormUrlEncodedContent(fields)) : await User.GetAsync(redirect);
        Assert.Equal(post ? HttpStatusCode.OK : HttpStatusCode.MethodNotAllowed, page.StatusCode);
        Assert.Contains(post ? "Create Monthly Compliance Report" : "Only POST method is supported", await page.Content.ReadAsStringAsync());
        return await login;
    }

    // ─── PKCE login, refresh, logout (ComplianceAuthService + DorvoZaBrowser) ───

    [Fact]
    public async Task Login_through_the_form_post_browser_returns_the_tokens_and_refresh_rotates_them()
    {
        using var browser = new SystemBrowserOnPath();
        var auth = new ComplianceAuthService(authority: _provider.Authority);

        var login = await LoginAsync(auth, browser);
        Assert.True(login.IsSuccess, login.ErrorMessage);
        Assert.NotNull(login.AccessToken);
        Assert.Equal(TimeSpan.FromHours(1), login.ExpiresIn);

        var refreshed = await auth.RefreshTokenAsync(login.RefreshToken!);
        Assert.True(refreshed.IsSuccess, refreshed.ErrorMessage);
        Assert.NotEqual(login.RefreshToken, refreshed.RefreshToken);

        var reused = await auth.RefreshTokenAsync(login.RefreshToken!);
        Assert.False(reused.IsSuccess);
        Assert.Equal("invalid_grant", reused.ErrorMessage);
    }

    [Fact]
    public async Task Login_fails_when_the_callback_is_not_a_form_post()
    {
        using var browser = new SystemBrowserOnPath();

        var login = await LoginAsync(new ComplianceAuthService(authority: _provider.Authority), browser, post: false);

        Assert.False(login.IsSuccess);
        Assert.Null(login.AccessToken);
    }

    [Fact]
    public async Task Logout_reports_a_failure_as_no_post_logout_redirect_is_set()
    {
        var logout = await new ComplianceAuthService(authority: _provider.Authority).LogoutAsync();

        Assert.False(logout.IsSuccess);
        Assert.False(string.IsNullOrEmpty(logout.ErrorMessage));
    }

    // ─── Device tokens (DeviceTokenService) ───

    ProviderFront DeviceServer(List<(string Path, NameValueCollectionCopy Headers, Dictionary<string, string> Form)> seen, string? error = null) =>
        new(_provider.Authority)
        {
            Routes =
            {
                ["/connect/token"] = async (front, r) =>
                {
                    var body = await new StreamReader(r.InputStream).ReadToEndAsync();
                    var form = QueryHelpers.ParseQuery(body).ToDictionary(p => p.Key, p => p.Value.ToString());
                    seen.Add((r.Url!.AbsolutePath, new(r.Headers), form));
                    if (error is not null) return (400, JsonSerializer.Serialize(new { error, error_description = "session ended" }));
                    if (form["grant_type"] != "device_refresh_token")
                    {
                        var upstream = await front.ForwardAsync(HttpMethod.Post, "/token", null, new FormUrlEncodedContent(form));
                        return ((int)upstream.StatusCode, await upstream.Content.ReadAsStringAsync());
                    }
                    return (200, JsonSerializer.Serialize(new { access_token = "device-at", refresh_token = "device-rt", expires_in = 600, device_id = form["device_id"], is_first_activation = true }));
                },
                ["/connect/device/deactivate"] = async (front, r) =>
                {
                    var body = await new StreamReader(r.InputStream).ReadToEndAsync();
                    seen.Add((r.Url!.AbsolutePath, new(r.Headers), new() { ["json"] = body }));
                    return (200, "{}");
                },
            },
        };

    void PointDeviceEndpointsAt(ProviderFront front)
    {
        DeviceConfig.DeviceTokenGrantEndpoint = $"{front.Url}/connect/token";
        DeviceConfig.DeviceDeactivateEndpoint = $"{front.Url}/connect/device/deactivate";
    }

    [Fact]
    public async Task Device_exchange_sends_the_device_identity_and_later_refreshes_with_the_device_token()
    {
        var seen = new List<(string Path, NameValueCollectionCopy Headers, Dictionary<string, string> Form)>();
        using var front = DeviceServer(seen);
        PointDeviceEndpointsAt(front);
        var devices = new DeviceTokenService();

        var first = await devices.InitialExchangeAsync("user-rt");
        Assert.True(first.IsSuccess, first.ErrorMessage);
        Assert.Equal(("device-at", "device-rt", TimeSpan.FromMinutes(10), DeviceConfig.DeviceId, true),
            (first.AccessToken, first.RefreshToken, first.ExpiresIn, first.DeviceId, first.IsFirstActivation));
        var (_, headers, form) = seen.Single();
        Assert.Equal((DeviceConfig.DeviceId, DeviceConfig.DeviceName), (headers["X-Device-Id"], headers["X-Device-Name"]));
        Assert.Equal(("user-rt", DeviceConfig.ClientId, DeviceConfig.AppVersion), (form["refresh_token"], form["client_id"], form["app_version"]));

        var stored = await StandInTokens.GetAsync(_provider.Authority, DeviceConfig.ClientId, "openid offline_access");
        var next = await devices.RefreshAccessTokenAsync(stored.RefreshToken!);
        Assert.True(next.IsSuccess, next.ErrorMessage);
        Assert.False(next.IsFirstActivation);
        Assert.Null(next.DeviceId);

        var dead = await devices.RefreshAccessTokenAsync(stored.RefreshToken!);
        Assert.Equal("invalid_grant: refresh token is unknown, rotated or not issued to this client", dead.ErrorMessage);
    }

    [Fact]
    public async Task Force_logout_from_the_server_raises_the_event_and_fails()
    {
        using var front = DeviceServer([], error: "force_logout");
        PointDeviceEndpointsAt(front);
        var devices = new DeviceTokenService();
        var raised = 0;
        devices.ForceLogoutReceived += () => raised++;

        var result = await devices.RefreshAccessTokenAsync("device-rt");

        Assert.Equal(1, raised);
        Assert.Equal("force_logout: session ended", result.ErrorMessage);
    }

    [Fact]
    public async Task Device_calls_fail_softly_when_the_server_is_unreachable_or_answers_no_json()
    {
        DeviceConfig.DeviceTokenGrantEndpoint = DeviceConfig.DeviceDeactivateEndpoint = $"http://127.0.0.1:{Paths.FreePort()}/x";
        var devices = new DeviceTokenService();
        Assert.Equal("Initial exchange failed.", (await devices.InitialExchangeAsync("rt")).ErrorMessage);
        Assert.Equal("Token refresh failed.", (await devices.RefreshAccessTokenAsync("rt")).ErrorMessage);
        Assert.False(await devices.DeactivateDeviceAsync());
    }

    [Fact]
    public async Task Deactivate_posts_the_device_id_as_json()
    {
        var seen = new List<(string Path, NameValueCollectionCopy Headers, Dictionary<string, string> Form)>();
        using var front = DeviceServer(seen);
        PointDeviceEndpointsAt(front);

        Assert.True(await new DeviceTokenService().DeactivateDeviceAsync());

        Assert.Equal(DeviceConfig.DeviceId, JsonDocument.Parse(seen.Single().Form["json"]).RootElement.GetProperty("device_id").GetString());
    }

    // ─── Token file (TokenStorageService) ───

    [Fact]
    public void Token_file_round_trips_encrypted_and_a_tampered_file_is_dropped()
    {
        var storage = new TokenStorageService();
        var file = Path.Combine(ConfigHome, "DorvoZa", "compliance", "DorvoZaReport.Identity.json");
        storage.Save(new StoredTokens { AccessToken = "at-secret", RefreshToken = "rt", AccessExpUnix = 42 });

        Assert.DoesNotContain("at-secret", Encoding.UTF8.GetString(File.ReadAllBytes(file)));
        Assert.Equal(new StoredTokens { AccessToken = "at-secret", RefreshToken = "rt", AccessExpUnix = 42 }, storage.Load());

        var bytes = File.ReadAllBytes(file);
        bytes[^1] ^= 1;
        File.WriteAllBytes(file, bytes);
        Assert.Null(storage.Load());
        Assert.False(Directory.Exists(Path.GetDirectoryName(file)));

        storage.Clear();
        Assert.Null(storage.Load());
    }

    // ─── Report version and file names (ReportVersionService, ReportFileNamesVersion) ───

    ProviderFront VersionServer(string json, List<(string? Device, string Body)> seen) => new(_provider.Authority)
    {
        Routes =
        {
            ["/api/device/version"] = async (front, r) =>
            {
                seen.Add((r.Headers["X-Device-Name"], await new StreamReader(r.InputStream).ReadToEndAsync()));
                return (200, json);
            },
        },
    };

    [Theory]
    [InlineData("Monthly", "ReportMonthlyTopSparkleUrl", "ReportMonthlyUserSparkleUrl")]
    [InlineData("User", "ReportMonthlyTopSparkleUrl", "ReportMonthlyUserSparkleUrl")]
    [InlineData("WeeklyTop", "ReportWeeklyTopSparkleUrl", "ReportUserWeeklySparkleUrl")]
    [InlineData("WeeklyUser", "ReportWeeklyTopSparkleUrl", "ReportUserWeeklySparkleUrl")]
    [InlineData("Daily", "ReportDailyRunTopSparkleUrl", "ReportUserDailyRunSparkleUrl")]
    public async Task Report_version_picks_the_two_addresses_of_the_category_in_the_answer(string category, string top, string user)
    {
        var seen = new List<(string? Device, string Body)>();
        using var server = VersionServer(JsonSerializer.Serialize(new Dictionary<string, object>
        {
            [category] = true, [top] = "https://reports.example/top", [user] = "https://reports.example/user", ["Other"] = "x",
        }), seen);
        ReportConfig.DeviceVersionEndpoint = $"{server.Url}/api/device/version";

        var result = await new ReportVersionService().GetResponseVersionAsync(new() { ["report"] = "monthly" });

        Assert.True(result.IsSuccess);
        Assert.Equal(("https://reports.example/top", "https://reports.example/user"), (result.ReportDailyRunTopSparkleUrl, result.ReportUserWeeklySparkleUrl));
        Assert.Equal((ReportConfig.DeviceName, "report=monthly"), seen.Single());
    }

    [Fact]
    public async Task Report_version_fails_without_a_category_or_with_a_broken_answer()
    {
        using var none = VersionServer("{\"app_version\":\"1.2\"}", []);
        ReportConfig.DeviceVersionEndpoint = $"{none.Url}/api/device/version";
        Assert.Equal("No valid response categories found in the response.", (await new ReportVersionService().GetResponseVersionAsync([])).ErrorMessage);

        using var broken = VersionServer("not json", []);
        ReportConfig.DeviceVersionEndpoint = $"{broken.Url}/api/device/version";
        Assert.Equal("Initial exchange failed.", (await new ReportVersionService().GetResponseVersionAsync([])).ErrorMessage);
    }

    [Fact]
    public async Task Report_file_names_fill_missing_names_with_empty_text_and_give_null_on_failure()
    {
        using var server = VersionServer("{\"app_version\":\"2.0\",\"ReportWeeklyTopSparkleUrl\":\"w.csv\"}", []);
        ReportConfig.DeviceVersionEndpoint = $"{server.Url}/api/device/version";

        var names = await new ReportFileNamesVersion().GetReportFileNamesAsync(new() { ["a"] = "b" });

        Assert.Equal(7, names!.Count);
        Assert.Equal(("2.0", "w.csv", ""), (names["app_version"], names["ReportWeeklyTopSparkleUrl"], names["ReportMonthlyTopSparkleUrl"]));

        ReportConfig.DeviceVersionEndpoint = $"http://127.0.0.1:{Paths.FreePort()}/api/device/version";
        Assert.Null(await new ReportFileNamesVersion().GetReportFileNamesAsync([]));
    }

    // ─── Single-flight id_token refresh (TokenRefreshBroker) ───

    async Task<V4Tokens> SaveStandInTokensAsync(DateTimeOffset expiresAt)
    {
        var t = await StandInTokens.GetAsync(_provider.Authority, V4Config.ClientIdTuner, "openid offline_access");
        var tokens = new V4Tokens(t.IdToken!, t.AccessToken, t.RefreshToken, "openid offline_access", expiresAt);
        V4Config.SaveTokens(tokens);
        return tokens;
    }

    [Fact]
    public async Task Broker_returns_a_valid_token_as_is_and_refreshes_an_expired_one_once_for_all_callers()
    {
        var valid = await SaveStandInTokensAsync(DateTimeOffset.UtcNow.AddMinutes(30));
        Assert.Equal(valid.IdToken, await TokenRefreshBroker.GetValidTokenAsync());

        var expired = await SaveStandInTokensAsync(DateTimeOffset.UtcNow.AddSeconds(30));   // inside the one-minute margin
        var all = await Task.WhenAll(Enumerable.Range(0, 5).Select(_ => TokenRefreshBroker.GetValidTokenAsync()));

        var saved = V4Config.LoadTokens()!;
        Assert.All(all, t => Assert.Equal(saved.IdToken, t));
        Assert.NotEqual(expired.AccessToken, saved.AccessToken);   // the stand-in's id_token may repeat within a second
        Assert.NotEqual(expired.RefreshToken, saved.RefreshToken);
        Assert.Equal("openid offline_access", saved.Scopes);
        Assert.False(saved.IsExpired);
    }

    [Fact]
    public async Task Broker_forces_a_refresh_after_a_401_and_keeps_the_tokens_when_refresh_fails()
    {
        var valid = await SaveStandInTokensAsync(DateTimeOffset.UtcNow.AddMinutes(30));
        var forced = await TokenRefreshBroker.InvalidateAndRefreshAsync();
        Assert.Equal(V4Config.LoadTokens()!.IdToken, forced);
        Assert.NotEqual(valid.RefreshToken, V4Config.LoadTokens()!.RefreshToken);

        var dead = valid with { ExpiresAt = DateTimeOffset.UtcNow.AddMinutes(-5) };   // its refresh token was rotated
        V4Config.SaveTokens(dead);
        Assert.Null(await TokenRefreshBroker.GetValidTokenAsync());
        Assert.Equal(dead, V4Config.LoadTokens());

        V4Config.SaveTokens(dead with { RefreshToken = null });
        Assert.Null(await TokenRefreshBroker.InvalidateAndRefreshAsync());

        File.Delete(V4Config.TokensPath);
        Assert.Null(await TokenRefreshBroker.GetValidTokenAsync());
    }
}

/// <summary>A copy of a request's headers that outlives the request.</summary>
sealed class NameValueCollectionCopy(System.Collections.Specialized.NameValueCollection headers)
{
    readonly System.Collections.Specialized.NameValueCollection _headers = new(headers);
    public string? this[string name] => _headers[name];
}

/// <summary>Tokens from the provider stand-in by the code flow with PKCE, the way a browser and a client get them.</summary>
static class StandInTokens
{
    public sealed record Tokens(string? AccessToken, string? IdToken, string? RefreshToken);

    public static async Task<Tokens> GetAsync(string authority, string clientId, string scope)
    {
        using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        var verifier = Convert.ToHexString(System.Security.Cryptography.RandomNumberGenerator.GetBytes(32));
        var challenge = System.Buffers.Text.Base64Url.EncodeToString(System.Security.Cryptography.SHA256.HashData(Encoding.ASCII.GetBytes(verifier)));
        const string redirect = "http://127.0.0.1:1/cb";
        var authorize = QueryHelpers.AddQueryString($"{authority}/authorize", new Dictionary<string, string?>
        {
            ["response_type"] = "code", ["client_id"] = clientId, ["redirect_uri"] = redirect, ["scope"] = scope,
            ["code_challenge"] = challenge, ["code_challenge_method"] = "S256",
        });
        var code = QueryHelpers.ParseQuery((await http.GetAsync(authorize)).Headers.Location!.Query)["code"].ToString();
        var token = await http.PostAsync($"{authority}/token", new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["grant_type"] = "authorization_code", ["client_id"] = clientId, ["code"] = code, ["redirect_uri"] = redirect, ["code_verifier"] = verifier,
        }));
        var json = JsonDocument.Parse(await token.Content.ReadAsStringAsync()).RootElement;
        string? Get(string name) => json.TryGetProperty(name, out var v) ? v.GetString() : null;
        return new Tokens(Get("access_token"), Get("id_token"), Get("refresh_token"));
    }
}
