using System.Net;
using System.Reflection;
using BBRDummy.UpgradePackage;
using NetSparkleUpdater;
using NetSparkleUpdater.Configurations;

namespace DorvoZa.Identity.Tests;

/// <summary>The console updater (global Updater.Main), the BBRDummy upgrade batch, the legacy Sparkle check flow.</summary>
public class ConsoleUpdaterTests : IDisposable
{
    readonly LocalHttpServer _server;
    string _feedVersion = "999.0.0";
    readonly string _info = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UpdatesInformation");
    readonly string _dir = Directory.CreateTempSubdirectory("dorvoza-console-updater-").FullName;

    public ConsoleUpdaterTests()
    {
        _server = new LocalHttpServer((ctx, _) => TestFeedKey.Send(ctx, $"""
            <rss xmlns:sparkle="http://www.andymatuschak.org/xml-namespaces/sparkle"><channel><item>
              <enclosure url="{_server!.Url}app.zip" sparkle:version="{_feedVersion}" />
            </item></channel></rss>
            """, "application/xml"));
        if (Directory.Exists(_info)) Directory.Delete(_info, true);
        Directory.CreateDirectory(_info);
    }

    public void Dispose()
    {
        _server.Dispose();
        Directory.Delete(_info, true);
        Directory.Delete(_dir, true);
    }

    string Stamp => Path.Combine(_info, "restart_initiated.txt");
    string Queue => Path.Combine(_info, "email_queue.jsonl");

    /// <summary>Updater.Main is private (the console updater's entry point); it is run as its host would run it.</summary>
    static Task<int> RunMain(params string[] args)
    {
        var main = typeof(SharedState).Assembly.GetType("Updater")!.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static)!;
        return (Task<int>)main.Invoke(null, [args])!;
    }

    [Fact]
    public async Task Main_resets_the_restart_count_and_queues_a_session_reset_mail_when_an_update_is_available()
    {
        File.WriteAllText(Stamp, "1");

        Assert.Equal(0, await RunMain($"{_server.Url}appcast.xml"));

        Assert.Equal("0", File.ReadAllText(Stamp));
        Assert.Contains("\"reason\":\"SessionReset\"", File.ReadAllText(Queue));
        Assert.Equal("/appcast.xml", Assert.Single(_server.Requests).Path);
    }

    [Theory]
    [InlineData("3", "KillSwitch")]
    [InlineData("7", "KillSwitch")]
    public async Task Main_queues_the_kill_switch_mail_at_three_or_more_failed_restarts(string count, string reason)
    {
        File.WriteAllText(Stamp, count);

        await RunMain($"{_server.Url}appcast.xml");

        Assert.Equal("0", File.ReadAllText(Stamp));
        Assert.Contains($"\"reason\":\"{reason}\"", File.ReadAllText(Queue));
    }

    [Theory]
    [InlineData("2", "999.0.0")] // count 2 is left alone
    [InlineData("1", "0.0.1")] // no update available
    public async Task Main_leaves_the_count_and_sends_no_mail_otherwise(string count, string feedVersion)
    {
        _feedVersion = feedVersion;
        File.WriteAllText(Stamp, count);

        await RunMain($"{_server.Url}appcast.xml");

        Assert.Equal(count, File.ReadAllText(Stamp));
        Assert.False(File.Exists(Queue));
    }

    [Fact]
    public async Task Main_with_an_unreachable_feed_still_ends_with_zero()
    {
        File.WriteAllText(Stamp, "1");

        Assert.Equal(0, await RunMain($"http://127.0.0.1:{Paths.FreePort()}/appcast.xml"));
        Assert.Equal("1", File.ReadAllText(Stamp));
    }

    [Fact]
    public async Task CreateUpgradeBatchAsync_writes_the_batch_that_copies_the_named_files()
    {
        var package = Path.Combine(_dir, "upgrade.zip");
        File.WriteAllBytes(package, TestFeedKey.Zip(("app.dll", "x")));
        var item = new NetSparkleUpdater.AppCastItem { Version = "2.0.0", DownloadLink = "http://x/upgrade.zip" };

        var batch = await new UpgradePackageHandler().CreateUpgradeBatchAsync(
            item, new SparkleUpdateInfo(), null, package, ["app.dll", null], new SparkleConfiguration());

        var text = File.ReadAllText(batch!);
        Assert.Contains($"Expand-Archive -LiteralPath '{package}'", text);
        Assert.Contains("\\app.dll\"", text);
        File.Delete(batch!);

        var key = new FileInfo(Path.Combine(AppContext.BaseDirectory, "NetSparkle_Ed25519.pub"));
        Assert.Null(await new UpgradePackageHandler().CreateUpgradeBatchAsync(item, new SparkleUpdateInfo(), null, package, ["app.dll"], new SparkleConfiguration(), key));
        item.DownloadSignature = TestFeedKey.Sign(File.ReadAllBytes(package));
        File.Delete((await new UpgradePackageHandler().CreateUpgradeBatchAsync(item, new SparkleUpdateInfo(), null, package, ["app.dll"], new SparkleConfiguration(), key))!);
    }

    [Fact]
    public async Task CreateUpgradeBatchAsync_gives_no_batch_without_a_package()
    {
        var handler = new UpgradePackageHandler();

        Assert.Null(await handler.CreateUpgradeBatchAsync(null, new SparkleUpdateInfo(), null, null, [], new SparkleConfiguration()));
        Assert.Null(await handler.CreateUpgradeBatchAsync(null, new SparkleUpdateInfo(), null, Path.Combine(_dir, "none.zip"), [], new SparkleConfiguration()));
    }

    [Fact]
    public async Task RunUpdateFlow_starts_the_updater_keeps_it_and_ends_when_the_update_check_fails()
    {
        var previous = DorvoZa.Updater.Services.Rest.baseUri;
        DorvoZa.Updater.Services.Rest.baseUri = $"127.0.0.1:{Paths.FreePort()}"; // nothing listens there
        var updaters = new[] { "IxviVexAppManager.exe", "IxviVexAppManager_backup.exe", "IxviVexAppManager_old.exe" }
            .Select(name => Path.Combine(AppContext.BaseDirectory, name)).ToArray();
        foreach (var updater in updaters)
            File.WriteAllText(updater, "#!/bin/sh\nexit 0\n");
        File.SetUnixFileMode(updaters[0], UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
        try
        {
            var checker = new DorvoZa.Updater.Services.UpdateChecker();

            await checker.RunUpdateFlow().WaitAsync(TimeSpan.FromSeconds(20));

            Assert.False(checker.IsLatestVersion);
            Assert.Null(checker.GetDownloadedInstallerPath());
            for (var i = 0; i < 100 && File.Exists(updaters[2]); i++) await Task.Delay(100);   // the cleanup runs beside the flow
            Assert.False(File.Exists(updaters[2]));
            Assert.True(File.Exists(updaters[0]) && File.Exists(updaters[1]));   // the updater it started and its backup stay
        }
        finally
        {
            DorvoZa.Updater.Services.Rest.baseUri = previous;
            foreach (var updater in updaters) File.Delete(updater);
        }
    }
}
