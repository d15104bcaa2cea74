using System.IO.Compression;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using DorvoZa.Configuration;
using DorvoZa.Identity.Model;
using DorvoZa.Identity.Services;
using DorvoZa.Identity.Services.BacTuner;
using DorvoZa.Identity.Updates;
using DorvoZa.Identity.Util;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.Security;
using IdProgram = DorvoZa.Identity.Program;
using ReleaseUpdater = DorvoZa.Identity.Updater.Updater;
using UpdaterConfig = DorvoZa.Identity.Updater.BarebonesDiag.UpdaterConfig;

namespace DorvoZa.Identity.Tests;

/// <summary>
/// The test feeds' own Ed25519 key: its public half is written where the strict checkers look for the app's key
/// (NetSparkle_Ed25519.pub beside the program, here the test output folder). No key ships with the app.
/// </summary>
static class TestFeedKey
{
    static readonly Ed25519PrivateKeyParameters Key = new(new SecureRandom());

    static TestFeedKey() =>
        File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "NetSparkle_Ed25519.pub"),
            Convert.ToBase64String(Key.GeneratePublicKey().GetEncoded()));

    public static string Sign(byte[] data)
    {
        var signer = new Ed25519Signer();
        signer.Init(true, Key);
        signer.BlockUpdate(data, 0, data.Length);
        return Convert.ToBase64String(signer.GenerateSignature());
    }

    public static async Task Send(HttpListenerContext ctx, string text, string type = "application/json")
        => await Send(ctx, Encoding.UTF8.GetBytes(text), type);

    public static async Task Send(HttpListenerContext ctx, byte[] bytes, string type = "application/octet-stream")
    {
        ctx.Response.ContentType = type;
        await ctx.Response.OutputStream.WriteAsync(bytes);
    }

    public static byte[] Zip(params (string Name, string Text)[] files)
    {
        using var ms = new MemoryStream();
        using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            foreach (var (name, text) in files)
                using (var w = new StreamWriter(zip.CreateEntry(name).Open()))
                    w.Write(text);
        return ms.ToArray();
    }
}

/// <summary>UpdateChecker (12-hour appcast poll with a bearer token) and WebViewUpdater (the web view's check).</summary>
public class AppcastUpdateCheckerTests : IDisposable
{
    object _feed = new { items = Array.Empty<object>() };
    int _status = 200;
    readonly LocalHttpServer _server;

    public AppcastUpdateCheckerTests()
    {
        _server = new LocalHttpServer((ctx, _) => _status == 200 ? LocalHttpServer.Reply(ctx, 200, _feed) : LocalHttpServer.Reply(ctx, _status));
    }

    public void Dispose() => _server.Dispose();

    SharedState Shared(string version = "1.2.0") => new()
    {
        AppVersion = version,
        ApiAddress = _server.Url,
        AccessTokenSource = () => "token-1",
    };

    static object Item(string version) => new
    {
        version, display_version = $"Release {version}", url = $"https://dl.example/{version}.zip", signature = "sig",
        release_notes = new { html_content = "<p>notes</p>" },
    };

    [Fact]
    public async Task CheckForUpdateAsync_reports_a_newer_feed_release_and_keeps_it_in_the_shared_state()
    {
        _feed = new { items = new[] { Item("1.3.0") } };
        var shared = Shared();
        using var checker = new UpdateChecker(shared);

        using var json = JsonDocument.Parse(await checker.CheckForUpdateAsync());

        Assert.True(json.RootElement.GetProperty("hasUpdate").GetBoolean());
        Assert.Equal("1.3.0", json.RootElement.GetProperty("version").GetString());
        Assert.Equal("https://dl.example/1.3.0.zip", json.RootElement.GetProperty("downloadUrl").GetString());
        Assert.Equal("<p>notes</p>", json.RootElement.GetProperty("releaseNotes").GetString());
        Assert.Equal(new AppUpdateResult("1.3.0", "Release 1.3.0", 0, "https://dl.example/1.3.0.zip", "<p>notes</p>", true), shared.AppcastUpdateResult);
        var request = Assert.Single(_server.Requests);
        Assert.Matches("^/app/updates/(x64|arm64)/bbrelay/releases/latest$", request.Path);
        Assert.Equal("Bearer token-1", request.Headers["Authorization"]);
    }

    [Theory]
    [InlineData("1.2.0", 200)] // same version: up to date
    [InlineData("1.3.0", 500)] // feed error
    [InlineData("1.3.0", 304)]
    public async Task CheckForUpdateAsync_reports_no_update_for_an_equal_or_older_release_or_a_failed_feed(string feedVersion, int status)
    {
        _feed = new { items = new[] { Item(feedVersion) } };
        _status = status;
        using var checker = new UpdateChecker(Shared());

        using var json = JsonDocument.Parse(await checker.CheckForUpdateAsync());

        Assert.False(json.RootElement.GetProperty("hasUpdate").GetBoolean());
    }

    [Fact]
    public async Task An_empty_feed_and_an_unreachable_feed_are_no_update()
    {
        using var empty = new UpdateChecker(Shared());
        Assert.False(JsonDocument.Parse(await empty.CheckForUpdateAsync()).RootElement.GetProperty("hasUpdate").GetBoolean());

        var down = Shared();
        down.ApiAddress = $"http://127.0.0.1:{Paths.FreePort()}";
        using var unreachable = new UpdateChecker(down);
        Assert.False(JsonDocument.Parse(await unreachable.CheckForUpdateAsync()).RootElement.GetProperty("hasUpdate").GetBoolean());
    }

    [Fact]
    public async Task DisableCheck_never_contacts_the_feed()
    {
        var shared = Shared();
        shared.DisableCheck = true;
        using var checker = new UpdateChecker(shared);

        await checker.CheckForUpdateAsync();

        Assert.Empty(_server.Requests);
        Assert.Null(shared.AppcastUpdateResult);
    }

    [Fact]
    public async Task The_web_views_appcast_url_takes_precedence_over_the_api_host()
    {
        _feed = new { items = new[] { Item("2.0.0") } };
        var shared = Shared();
        shared.ApiAddress = $"http://127.0.0.1:{Paths.FreePort()}"; // nothing listens here
        shared.StaticWebView = new RecordingWebView($"{_server.Url}from-web-view");
        using var checker = new UpdateChecker(shared);

        var json = JsonDocument.Parse(await checker.CheckForUpdateAsync());

        Assert.True(json.RootElement.GetProperty("hasUpdate").GetBoolean());
        Assert.Equal("/from-web-view", Assert.Single(_server.Requests).Path);
    }

    [Fact]
    public async Task StartLoop_checks_at_once_and_raises_UpdateAvailable()
    {
        _feed = new { items = new[] { Item("1.4.0") } };
        using var checker = new UpdateChecker(Shared());
        var raised = new TaskCompletionSource<UpdateAvailableEventArgs>();
        checker.UpdateAvailable += (_, e) => raised.TrySetResult(e);

        checker.StartLoop(interactive: false);

        var e = await raised.Task.WaitAsync(TimeSpan.FromSeconds(10));
        Assert.True(e.HasUpdate);
        Assert.Equal("1.4.0", e.LatestVersion);
        Assert.Equal("https://dl.example/1.4.0.zip", e.DownloadUrl);
    }

    [Fact]
    public async Task A_failed_check_still_raises_UpdateAvailable_with_no_update()
    {
        _feed = "not a feed";
        using var checker = new UpdateChecker(Shared());
        var raised = new TaskCompletionSource<UpdateAvailableEventArgs>();
        checker.UpdateAvailable += (_, e) => raised.TrySetResult(e);

        checker.StartLoop(interactive: false);

        Assert.False((await raised.Task.WaitAsync(TimeSpan.FromSeconds(10))).HasUpdate);
    }

    sealed class RecordingWebView(string? appcastUrl = null) : IStaticWebView
    {
        public List<(Version Version, bool UserRequested)> Checks { get; } = [];
        public string? GetLatestReleaseAppcastUrl(string arch) => appcastUrl;
        public void StartBackgroundUpdateCheck(Version currentVersion, bool userRequested = false) => Checks.Add((currentVersion, userRequested));
    }

    [Fact]
    public void WebViewUpdater_hands_the_parsed_version_to_the_web_views_check()
    {
        var view = new RecordingWebView();
        var updater = new WebViewUpdater(new SharedState { AppVersion = "v2.5.1-beta+abc", StaticWebView = view });

        updater.StartLoop(interactive: true);
        updater.CheckForUpdatesAtUserRequest();

        Assert.Equal(new[] { (new Version(2, 5, 1, 0), false), (new Version(2, 5, 1, 0), true) }, view.Checks);
        new WebViewUpdater(new SharedState()).StartLoop(true); // no web view: nothing to do
    }

    [Fact]
    public void BearerTokenAuthProvider_replaces_the_authorization_header_and_offers_no_sign_in()
    {
        using var http = new HttpClient();
        http.DefaultRequestHeaders.Authorization = new("Basic", "old");
        var provider = new BearerTokenAuthProvider("tok");

        provider.AddCredentialsToRequest(http);

        Assert.Equal("Bearer tok", http.DefaultRequestHeaders.Authorization!.ToString());
        Assert.False(provider.GetLogInCredentialsFromUser(http));
    }
}

/// <summary>The static latest.json updater (Updater/Updater.cs): strict Ed25519, archive hop, lite fallback.</summary>
public class ReleaseUpdaterTests : IDisposable
{
    readonly Dictionary<string, Func<HttpListenerContext, Task>> _routes = [];
    readonly LocalHttpServer _server;
    readonly string _dir = Directory.CreateTempSubdirectory("dorvoza-updater-").FullName;
    readonly byte[] _installer = Encoding.UTF8.GetBytes("installer bytes");

    public ReleaseUpdaterTests()
    {
        _server = new LocalHttpServer((ctx, _) =>
            _routes.TryGetValue(ctx.Request.Url!.AbsolutePath, out var route) ? route(ctx) : LocalHttpServer.Reply(ctx, 404));
        _routes["/setup-2.0.0.exe"] = ctx => TestFeedKey.Send(ctx, _installer);
        TestFeedKey.Sign(_installer); // writes the test key before any checker reads it
        UpdaterConfig.PinnedAppcastUrl = null;
        UpdaterConfig.FeedUrl = $"{_server.Url}latest.json";
        UpdaterConfig.ArchiveBaseUrl = $"{_server.Url}archive";
        DorvoZa.Identity.Updater.UpdateStatusCache.FilePath = Path.Combine(_dir, "update-status.json");
    }

    public void Dispose()
    {
        _server.Dispose();
        UpdaterConfig.FeedUrl = null;
        Directory.Delete(_dir, true);
    }

    string Feed(string version, string? signature = "good", string? description = null) => JsonSerializer.Serialize(new
    {
        items = new[]
        {
            new
            {
                version, url = $"{_server.Url}setup-2.0.0.exe", size = _installer.Length, description,
                signature = signature == "good" ? TestFeedKey.Sign(_installer) : signature,
                release_notes_link = $"{_server.Url}notes",
            },
        },
    });

    [Fact]
    public async Task CheckAsync_offers_a_newer_release_of_the_feed_and_tells_subscribers()
    {
        _routes["/latest.json"] = ctx => TestFeedKey.Send(ctx, Feed("v99.0.0"));
        ReleaseCheckResultSink sink = new();
        ReleaseUpdater.BackgroundCheckCompleted += sink.Add;
        try
        {
            var result = await ReleaseUpdater.CheckAsync();

            Assert.True(result.Available);
            Assert.Equal("99.0.0", result.LatestVersion);
            Assert.Equal($"{_server.Url}setup-2.0.0.exe", result.DownloadUrl);
            Assert.Equal("sparkle", result.Source);
            Assert.Equal(_installer.Length, result.SizeBytes);
            Assert.Same(result, ReleaseUpdater.LastResult);
            Assert.Equal($"{_server.Url}latest.json", ReleaseUpdater.LastFeedUrl);
            Assert.Same(result, Assert.Single(sink.Results));
            Assert.True(File.Exists(DorvoZa.Identity.Updater.UpdateStatusCache.FilePath));
        }
        finally
        {
            ReleaseUpdater.BackgroundCheckCompleted -= sink.Add;
        }
    }

    sealed class ReleaseCheckResultSink
    {
        public List<DorvoZa.Identity.Updater.ReleaseCheckResult> Results { get; } = [];
        public void Add(DorvoZa.Identity.Updater.ReleaseCheckResult r) => Results.Add(r);
    }

    [Fact]
    public async Task Up_to_date_clears_the_status_cache()
    {
        File.WriteAllText(DorvoZa.Identity.Updater.UpdateStatusCache.FilePath, "stale");
        _routes["/latest.json"] = ctx => TestFeedKey.Send(ctx, Feed("0.0.1"));

        var result = await ReleaseUpdater.CheckAsync();

        Assert.False(result.Available);
        Assert.Null(ReleaseUpdater.LastFeedUrl);
        Assert.False(File.Exists(DorvoZa.Identity.Updater.UpdateStatusCache.FilePath));
    }

    [Fact]
    public async Task An_archive_link_in_the_description_is_followed_once_to_the_highest_version()
    {
        _routes["/latest.json"] = ctx => TestFeedKey.Send(ctx, Feed("98.0.0", description: "releases/appcast.v1.2.0.xml\nreleases/appcast.v1.10.0.xml\nreleases/appcast.v1.9.0.xml"));
        _routes["/archive/appcast.v1.10.0.xml"] = ctx => TestFeedKey.Send(ctx, $"""
            <rss xmlns:sparkle="http://www.andymatuschak.org/xml-namespaces/sparkle"><channel><item>
              <title>archived</title>
              <enclosure url="{_server.Url}setup-2.0.0.exe" sparkle:version="99.1.0" length="7" />
            </item></channel></rss>
            """, "application/xml");

        var result = await ReleaseUpdater.CheckAsync();

        Assert.Equal("99.1.0", result.LatestVersion);
        Assert.Equal($"{_server.Url}archive/appcast.v1.10.0.xml", ReleaseUpdater.LastFeedUrl);
    }

    [Fact]
    public async Task A_pinned_feed_is_the_only_feed_checked()
    {
        _routes["/pinned.json"] = ctx => TestFeedKey.Send(ctx, Feed("97.0.0", description: "releases/appcast.v1.0.0.xml"));
        UpdaterConfig.PinnedAppcastUrl = $"{_server.Url}pinned.json";
        try
        {
            var result = await ReleaseUpdater.CheckAsync();

            Assert.Equal("97.0.0", result.LatestVersion);
            Assert.DoesNotContain(_server.Requests, r => r.Path.StartsWith("/archive") || r.Path == "/latest.json");
        }
        finally
        {
            UpdaterConfig.PinnedAppcastUrl = null;
        }
    }

    [Fact]
    public async Task A_failing_NetSparkle_check_falls_back_to_the_lite_updater_and_downloads_the_installer()
    {
        _routes["/latest.json"] = ctx => TestFeedKey.Send(ctx, Feed("99.0.0"));
        UpdaterConfig.PinnedAppcastUrl = "not-a-url"; // the NetSparkle path throws on it
        try
        {
            var result = await ReleaseUpdater.CheckAsync();

            Assert.True(result.Available);
            Assert.Equal("liteupdater", result.Source);
            Assert.True(result.UsableInstaller);
            Assert.Equal(_installer, File.ReadAllBytes(result.LocalFile!));
        }
        finally
        {
            UpdaterConfig.PinnedAppcastUrl = null;
        }
    }

    [Fact]
    public async Task The_lite_fallback_marks_an_unsigned_installer_as_not_usable()
    {
        _routes["/latest.json"] = ctx => TestFeedKey.Send(ctx, Feed("99.0.0", signature: Convert.ToBase64String(new byte[64])));
        UpdaterConfig.PinnedAppcastUrl = "not-a-url";
        try
        {
            var result = await ReleaseUpdater.CheckAsync();

            Assert.True(result.Available);
            Assert.False(result.UsableInstaller);
        }
        finally
        {
            UpdaterConfig.PinnedAppcastUrl = null;
        }
    }

    [Fact]
    public async Task PromptForUpdateAsync_downloads_a_validly_signed_installer()
    {
        _routes["/latest.json"] = ctx => TestFeedKey.Send(ctx, Feed("99.0.0"));
        var item = new NetSparkleUpdater.AppCastItem
        {
            Version = "99.0.0", DownloadLink = $"{_server.Url}setup-2.0.0.exe", DownloadSignature = TestFeedKey.Sign(_installer),
        };

        var path = await ReleaseUpdater.PromptForUpdateAsync(item);

        Assert.Equal(_installer, File.ReadAllBytes(path));
    }

    [Theory]
    [InlineData(null)] // strict: a missing signature fails
    [InlineData("AAAA")] // wrong signature
    public async Task PromptForUpdateAsync_refuses_an_installer_without_a_valid_signature(string? signature)
    {
        var item = new NetSparkleUpdater.AppCastItem { Version = "99.0.0", DownloadLink = $"{_server.Url}setup-2.0.0.exe", DownloadSignature = signature };

        await Assert.ThrowsAsync<InvalidDataException>(() => ReleaseUpdater.PromptForUpdateAsync(item));
    }

    [Fact]
    public async Task TryGetUpdateFromFeedAsync_checks_one_feed_and_an_unreadable_feed_gives_no_update()
    {
        _routes["/other.json"] = ctx => TestFeedKey.Send(ctx, Feed("96.0.0", description: "releases/appcast.v1.0.0.xml"));

        Assert.Equal("96.0.0", (await ReleaseUpdater.TryGetUpdateFromFeedAsync($"{_server.Url}other.json")).LatestVersion);
        Assert.False((await ReleaseUpdater.TryGetUpdateFromFeedAsync($"{_server.Url}missing.json")).Available);
        Assert.DoesNotContain(_server.Requests, r => r.Path.StartsWith("/archive"));
    }

    [Fact]
    public void Installing_or_showing_a_missing_file_returns_false()
    {
        var missing = Path.Combine(_dir, "none.exe");
        Assert.False(ReleaseUpdater.InstallUpdateFile(missing));
        Assert.False(ReleaseUpdater.InstallUpdateFile(null));
        Assert.False(ReleaseUpdater.ShowManualDownloadInfo(missing));
    }
}

/// <summary>VersionService over the Identity Gateway (AuthService) and the NetSparkle stand-in.</summary>
public class VersionServiceTests : IDisposable
{
    readonly LocalHttpServer _server;
    object? _check = new { success = true, updateId = "u-1", latestVersion = new { version = "5.0.0" } };
    readonly byte[] _package = TestFeedKey.Zip(("setup.exe", "setup"));
    string? _packageSignature;
    readonly string _cache = Path.Combine(AppPaths.BasePath, "cache");

    public VersionServiceTests()
    {
        _packageSignature = TestFeedKey.Sign(_package);
        _server = new LocalHttpServer((ctx, _) => ctx.Request.Url!.AbsolutePath switch
        {
            "/update/appcast" => TestFeedKey.Send(ctx, JsonSerializer.Serialize(new
            {
                items = new object[]
                {
                    new { version = "999.0.0", url = $"{_server!.Url}pkg/beta.zip", signature = _packageSignature, metadata = new { canonical_tag = "beta" } },
                    new
                    {
                        version = "998.0.0", url = $"{_server!.Url}pkg/release.zip", signature = _packageSignature, size = _package.Length,
                        description = "<p>Fix <b>x</b></p>", is_critical = true, metadata = new { canonical_tag = "latest" },
                    },
                },
            })),
            "/pkg/release.zip" => TestFeedKey.Send(ctx, _package),
            "/update/check" => _check is null ? LocalHttpServer.Reply(ctx, 503) : LocalHttpServer.Reply(ctx, 200, _check),
            _ => LocalHttpServer.Reply(ctx, 404),
        });
        IdProgram.AUTH_BACKEND_HOSTNAME = _server.Url.TrimEnd('/');
        if (Directory.Exists(_cache)) Directory.Delete(_cache, true);
        if (Directory.Exists(AppPaths.DownloadPath)) Directory.Delete(AppPaths.DownloadPath, true);
    }

    public void Dispose()
    {
        _server.Dispose();
        IdProgram.AUTH_BACKEND_HOSTNAME = null;
        AppConfig.Identity.Update.CheckInterval = 24;
    }

    [Fact]
    public async Task CheckForUpdatesAsync_offers_the_newest_release_of_the_installed_channel()
    {
        using var service = new VersionService(new AuthService(new HttpClient()));

        var (ok, summary) = await service.CheckForUpdatesAsync();

        Assert.True(ok);
        Assert.Equal(1, summary.Success);
        Assert.True(summary.UpdateAvailable);
        Assert.Equal("998.0.0", summary.UpdateVersion); // 999.0.0 is on the beta channel
        Assert.Equal("Fix x", summary.UpdateDescription);
        Assert.True(summary.HasMandatoryUpdate);
        Assert.Equal(_package.Length, summary.DownloadSize);
        Assert.Equal("latest", summary.UcAppMetadataDict!["canonical_tag"]);
    }

    [Fact]
    public async Task Without_a_gateway_the_update_service_is_not_available()
    {
        IdProgram.AUTH_BACKEND_HOSTNAME = null;
        using var service = new VersionService(new AuthService(new HttpClient()));

        var (ok, summary) = await service.CheckForUpdatesAsync();

        Assert.False(ok);
        Assert.Equal(0, summary.Success);
        Assert.False(await service.DownloadAndUpdateAsync());
    }

    [Fact]
    public async Task FetchUpdateUrls_asks_the_gateway_once_and_then_answers_from_the_cache()
    {
        var service = new VersionService(new AuthService(new HttpClient()));

        var first = await service.FetchUpdateUrls();
        var second = await service.FetchUpdateUrls();

        Assert.True(first.Success);
        Assert.Equal("u-1", second.UpdateId);
        Assert.Equal("5.0.0", second.LatestVersion!.Version);
        var request = Assert.Single(_server.Requests, r => r.Path == "/update/check");
        Assert.Equal(AppVersionInfo.Current.VersionString, JsonDocument.Parse(request.Body).RootElement.GetProperty("currentVersion").GetString());
    }

    [Fact]
    public async Task FetchUpdateUrls_reports_a_gateway_failure_and_does_not_cache_it()
    {
        _check = null;
        var service = new VersionService(new AuthService(new HttpClient()));

        var first = await service.FetchUpdateUrls();
        await service.FetchUpdateUrls();

        Assert.False(first.Success);
        Assert.Equal("Server error or communication failure.", first.Message);
        Assert.Equal(2, _server.Requests.Count(r => r.Path == "/update/check"));
    }

    [Fact]
    public async Task DownloadAndUpdateAsync_downloads_the_signed_package_and_unpacks_the_installer()
    {
        using var service = new VersionService(new AuthService(new HttpClient()));

        var result = await service.DownloadAndUpdateAsync();

        Assert.False(result); // true only once the installer started, which the stand-in does on Windows only
        Assert.Equal(_package, File.ReadAllBytes(Path.Combine(AppPaths.DownloadPath, "release.zip")));
        Assert.True(File.Exists(Path.Combine(AppPaths.DownloadPath, "setup.exe")));
    }

    [Fact]
    public async Task DownloadAndUpdateAsync_deletes_a_package_without_a_valid_signature()
    {
        _packageSignature = Convert.ToBase64String(new byte[64]);
        using var service = new VersionService(new AuthService(new HttpClient()));

        Assert.False(await service.DownloadAndUpdateAsync());
        Assert.False(File.Exists(Path.Combine(AppPaths.DownloadPath, "release.zip")));
        Assert.False(File.Exists(Path.Combine(AppPaths.DownloadPath, "setup.exe")));
    }

    [Fact]
    public async Task ShouldCheckForUpdatesAsync_waits_the_check_interval_between_checks()
    {
        var service = new VersionService(new AuthService(new HttpClient()));

        Assert.True(await service.ShouldCheckForUpdatesAsync());
        Assert.False(await service.ShouldCheckForUpdatesAsync());
        AppConfig.Identity.Update.CheckInterval = 0;
        Assert.True(await service.ShouldCheckForUpdatesAsync());
    }
}

/// <summary>TeamCityManager, BacTuner in-place updater, UpdateInstaller/UpdatePathHelper, ServerService.</summary>
public class OtherUpdaterTests : IDisposable
{
    readonly Dictionary<string, Func<HttpListenerContext, Task>> _routes = [];
    readonly LocalHttpServer _server;
    readonly string _dir = Directory.CreateTempSubdirectory("dorvoza-updates-").FullName;

    public OtherUpdaterTests()
    {
        _server = new LocalHttpServer((ctx, _) =>
            _routes.TryGetValue(ctx.Request.Url!.AbsolutePath, out var route) ? route(ctx) : LocalHttpServer.Reply(ctx, 404));
        TeamCityReleaseFeed.BaseUrl = _server.Url;
    }

    public void Dispose()
    {
        _server.Dispose();
        Directory.Delete(_dir, true);
    }

    string TeamCityFeed(string latest) => $"""
        <rss xmlns:sparkle="http://www.andymatuschak.org/xml-namespaces/sparkle"><channel>
          <item><enclosure url="{_server.Url}files/old.exe" sparkle:version="0.9.{latest}" sparkle:os="windows" /></item>
          <item><enclosure url="{_server.Url}files/linux" sparkle:version="{latest}" sparkle:os="linux" /></item>
          <item><enclosure url="{_server.Url}files/win.exe" sparkle:version="{latest}" sparkle:os="windows" /></item>
          <item><enclosure url="{_server.Url}files/beta.exe" sparkle:version="{latest}9" sparkle:os="windows" /><sparkle:channel>beta</sparkle:channel></item>
        </channel></rss>
        """;

    [Fact]
    public async Task TeamCityManager_finds_the_latest_release_builds_and_downloads_the_windows_one()
    {
        var latest = $"1.{Random.Shared.Next(1000, 9999)}.0";
        _routes["/guestAuth/repository/download/DorvoZa_Release/.lastSuccessful/appcast.xml"] = ctx => TestFeedKey.Send(ctx, TeamCityFeed(latest), "application/xml");
        _routes["/files/win.exe"] = ctx => TestFeedKey.Send(ctx, Encoding.UTF8.GetBytes("windows installer"));
        var manager = new TeamCityManager();

        var builds = await manager.FindUpdatesAsync();
        manager.StartUpdaterAsync();
        for (var i = 0; i < 100 && !manager.IsDownloadReady; i++) await Task.Delay(50);

        Assert.Equal(2, builds!.Length); // the latest version only; the beta build is not a release
        Assert.All(builds, b => Assert.Equal(latest, b.Version));
        Assert.True(manager.IsDownloadReady);
        Assert.Equal("windows installer", File.ReadAllText(manager.DownloadPath!));
        File.Delete(manager.DownloadPath!);
    }

    [Fact]
    public async Task TeamCityManager_downloads_a_single_latest_build_and_keeps_no_broken_file()
    {
        var version = $"3.{Random.Shared.Next(1000, 9999)}.0";
        _routes["/guestAuth/repository/download/DorvoZa_Release/.lastSuccessful/appcast.xml"] = ctx => TestFeedKey.Send(ctx,
            $"""<rss xmlns:sparkle="http://www.andymatuschak.org/xml-namespaces/sparkle"><channel><item><enclosure url="{_server.Url}x.exe" sparkle:version="{version}" /></item></channel></rss>""",
            "application/xml");
        var failed = new TeamCityManager();

        failed.StartUpdaterAsync();
        await Task.Delay(500);

        Assert.False(failed.IsDownloadReady);
        Assert.Null(failed.DownloadPath);
        _routes["/x.exe"] = ctx => TestFeedKey.Send(ctx, Encoding.UTF8.GetBytes("only build"));
        var manager = new TeamCityManager();
        manager.StartUpdaterAsync();
        for (var i = 0; i < 100 && !manager.IsDownloadReady; i++) await Task.Delay(50);
        Assert.Equal("only build", File.ReadAllText(manager.DownloadPath!));
        File.Delete(manager.DownloadPath!);
    }

    static (string Pem, DSA Dsa) NewDsaKey()
    {
        var dsa = DSA.Create(2048);
        return (dsa.ExportSubjectPublicKeyInfoPem(), dsa);
    }

    [Fact]
    public async Task BacTuner_check_reads_the_feed_and_hands_back_the_configured_key()
    {
        _routes["/feed.json"] = ctx => LocalHttpServer.Reply(ctx, 200, new { version = "4.1.0", downloadUrl = "http://x/app.zip" });
        var config = new BacTunerUpdaterConfig { UpdateFeedUrl = $"{_server.Url}feed.json", PublicKey = "KEY", MutexName = "m" };

        var (exists, url, version, key, error) = await new BacTunerInplaceUpdateService().CheckForUpdateAsync(config);

        Assert.True(exists);
        Assert.Equal(("http://x/app.zip", "4.1.0", "KEY"), (url, version, key));
        Assert.Null(error);
        _routes["/same.json"] = ctx => LocalHttpServer.Reply(ctx, 200, new { version = typeof(BacTunerInplaceUpdateService).Assembly.GetName().Version!.ToString(), downloadUrl = "http://x/app.zip" });
        config.UpdateFeedUrl = $"{_server.Url}same.json";
        Assert.False((await new BacTunerInplaceUpdateService().CheckForUpdateAsync(config)).exists);
        config.UpdateFeedUrl = $"{_server.Url}missing.json";
        Assert.False((await new BacTunerInplaceUpdateService().CheckForUpdateAsync(config)).exists);
    }

    [Fact]
    public async Task BacTuner_update_unpacks_a_DSA_signed_zip_beside_the_app_and_writes_update_cmd()
    {
        var (pem, dsa) = NewDsaKey();
        var zip = TestFeedKey.Zip(("DorvoZa.Identity.exe", "new"), ("lib/a.dll", "a"));
        _routes["/feed.json"] = ctx => LocalHttpServer.Reply(ctx, 200, new { version = "4.1.0", downloadUrl = $"{_server.Url}app.zip" });
        _routes["/app.zip"] = ctx => TestFeedKey.Send(ctx, zip);
        _routes["/app.zip.sig"] = ctx => TestFeedKey.Send(ctx, dsa.SignData(zip, HashAlgorithmName.SHA256));
        var appDir = AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
        var script = Path.Combine(appDir, "update.cmd");
        try
        {
            var (success, message, error) = await new BacTunerInplaceUpdateService().PerformInplaceUpdateAsync(
                new BacTunerUpdaterConfig { UpdateFeedUrl = $"{_server.Url}feed.json", PublicKey = pem, MutexName = "m" });

            Assert.Equal("new", File.ReadAllText(Path.Combine(appDir + "-new", "DorvoZa.Identity.exe")));
            Assert.Equal("a", File.ReadAllText(Path.Combine(appDir + "-new", "lib", "a.dll")));
            Assert.Contains($"xcopy \"{appDir}-new\\*\" \"%APP_DIR%\"", File.ReadAllText(script));
            // update.cmd is started with cmd.exe: Windows only.
            Assert.Equal(OperatingSystem.IsWindows(), success);
        }
        finally
        {
            File.Delete(script);
            if (Directory.Exists(appDir + "-new")) Directory.Delete(appDir + "-new", true);
            if (Directory.Exists(Path.Combine(appDir, "old"))) Directory.Delete(Path.Combine(appDir, "old"), true);
        }
    }

    [Fact]
    public async Task BacTuner_update_stops_when_the_signature_is_missing_or_made_with_another_key()
    {
        var (pem, _) = NewDsaKey();
        var (_, other) = NewDsaKey();
        var zip = TestFeedKey.Zip(("a.txt", "a"));
        _routes["/feed.json"] = ctx => LocalHttpServer.Reply(ctx, 200, new { version = "4.1.0", downloadUrl = $"{_server.Url}app.zip" });
        _routes["/app.zip"] = ctx => TestFeedKey.Send(ctx, zip);
        var config = new BacTunerUpdaterConfig { UpdateFeedUrl = $"{_server.Url}feed.json", PublicKey = pem };

        var unsigned = await new BacTunerInplaceUpdateService().PerformInplaceUpdateAsync(config);
        _routes["/app.zip.sig"] = ctx => TestFeedKey.Send(ctx, other.SignData(zip, HashAlgorithmName.SHA256));
        var wrongKey = await new BacTunerInplaceUpdateService().PerformInplaceUpdateAsync(config);

        Assert.Equal((false, "DSA signature verification failed"), (unsigned.success, unsigned.error));
        Assert.Equal((false, "DSA signature verification failed"), (wrongKey.success, wrongKey.error));
        _routes.Remove("/feed.json");
        Assert.StartsWith("Update check failed", (await new BacTunerInplaceUpdateService().PerformInplaceUpdateAsync(config)).error);
    }

    [Fact]
    public async Task UpdateInstaller_unpacks_a_zip_over_the_app_folder()
    {
        var zipPath = Path.Combine(_dir, "update.zip");
        File.WriteAllBytes(zipPath, TestFeedKey.Zip(("a.txt", "new a"), ("sub/b.txt", "b")));
        var target = Directory.CreateDirectory(Path.Combine(_dir, "app")).FullName;
        File.WriteAllText(Path.Combine(target, "a.txt"), "old a");

        await new UpdateInstaller().InstallAsync(zipPath, target, Path.Combine(target, "app.exe"));

        Assert.Equal("new a", File.ReadAllText(Path.Combine(target, "a.txt")));
        Assert.Equal("b", File.ReadAllText(Path.Combine(target, "sub", "b.txt")));
    }

    [Fact]
    public async Task UpdateInstaller_copies_another_file_over_the_app_and_refuses_a_missing_one()
    {
        var download = Path.Combine(_dir, "app.new");
        var current = Path.Combine(_dir, "app.bin");
        File.WriteAllText(download, "new");
        File.WriteAllText(current, "old");

        await new UpdateInstaller().InstallAsync(download, _dir, current);

        Assert.Equal("new", File.ReadAllText(current));
        await Assert.ThrowsAsync<FileNotFoundException>(() => new UpdateInstaller().InstallAsync(Path.Combine(_dir, "none.zip"), _dir, current));
    }

    [Fact]
    public async Task GenerateReplaceScriptAsync_writes_a_script_that_copies_the_update_over_the_app()
    {
        var script = await UpdatePathHelper.GenerateReplaceScriptAsync(Path.Combine(_dir, "new it's.bin"), Path.Combine(_dir, "app"));
        try
        {
            var text = File.ReadAllText(script);
            if (OperatingSystem.IsWindows())
                Assert.Contains("copy /Y", text);
            else
            {
                Assert.Contains($"cp -f '{_dir}/new it'\\''s.bin' '{_dir}/app'", text);
                Assert.Contains($"while ps -p {Environment.ProcessId}", text);
                Assert.True(File.GetUnixFileMode(script).HasFlag(UnixFileMode.UserExecute));
            }
        }
        finally
        {
            File.Delete(script);
        }
    }

    sealed class Generator(string appCast) : IAppCastGeneratorService, IKeyGeneratorService
    {
        public int Keys;
        public ServerServiceResult Create(GenerationModel data) => new() { AppCastPath = appCast };
        public (string publicExportKey, string privateExportKey) CreateKey() => ($"public-key-{++Keys}", "private");
    }

    [Fact]
    public async Task ServerService_writes_one_public_key_file_per_version_and_returns_the_app_cast()
    {
        var version = $"7.{Random.Shared.Next(100000)}";
        Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "wwwroot"));
        var keyFile = $"{AppContext.BaseDirectory}wwwroot/public-{version}.xml";
        var generator = new Generator("appcast.xml");
        var service = new ServerService(generator, generator);
        try
        {
            var result = await service.Init(new GenerationModel { ApplicationVersion = version });
            await service.Init(new GenerationModel { ApplicationVersion = version });

            Assert.Equal("appcast.xml", result.AppCastPath);
            Assert.Equal("public-key-1", File.ReadAllText(keyFile)); // the second key is not written
        }
        finally
        {
            File.Delete(keyFile);
        }
    }
}
