using System.Net;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;

namespace DorvoZa.Identity.Tests;

/// <summary>
/// The development dashboard launcher behind POST /api/dashboard-dev/lmu-replay-map on the running broker:
/// the dashboard is a script planted where the launcher looks for it (apps/DorvoZa.Web under the broker's content
/// root), so a launch shows up as a file the script writes.
/// </summary>
[Collection("broker")]
public sealed class DashboardDevLauncherTests(ProviderFixture provider) : IDisposable
{
    const string Route = "/api/dashboard-dev/lmu-replay-map";
    readonly string _apps = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(Paths.Dll(".", "DorvoZa.Identity.dll")))!, "apps");
    readonly string _out = Directory.CreateTempSubdirectory("dorvoza-dashboard-").FullName;

    string AppDir => Path.Combine(_apps, "DorvoZa.Web");

    /// <summary>Writes an executable script that records its arguments and DASHBOARD_* variables.</summary>
    string Script(string path, string name)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        File.WriteAllText(path, $"#!/bin/sh\n[ \"$1\" = --version ] && exit 0\n{{ echo \"$@\"; env | grep ^DASHBOARD_ | sort; }} > \"{_out}/{name}\"\n");
        File.SetUnixFileMode(path, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
        return path;
    }

    async Task<Broker> StartDevelopmentBrokerAsync(string? dotnetExe = null)
    {
        Environment.SetEnvironmentVariable("ASPNETCORE_ENVIRONMENT", "Development");
        Environment.SetEnvironmentVariable("DOTNET_EXE", dotnetExe);
        try { return await Broker.StartAsync(provider); }
        finally
        {
            Environment.SetEnvironmentVariable("ASPNETCORE_ENVIRONMENT", null);
            Environment.SetEnvironmentVariable("DOTNET_EXE", null);
        }
    }

    async Task<string> WaitForAsync(string name)
    {
        var file = Path.Combine(_out, name);
        for (var i = 0; i < 100 && !File.Exists(file); i++) await Task.Delay(100);
        await Task.Delay(200);
        return await File.ReadAllTextAsync(file);
    }

    public void Dispose()
    {
        if (Directory.Exists(_apps)) Directory.Delete(_apps, true);
        Directory.Delete(_out, true);
    }

    [Fact]
    public async Task Development_broker_starts_the_built_dashboard_with_its_dev_settings()
    {
        Script(Path.Combine(AppDir, "bin", "Debug", "net10.0-windows", "win-x64", "DorvoZa.Web.exe"), "exe.txt");
        await using var broker = await StartDevelopmentBrokerAsync();

        var response = await broker.Http.PostAsync(Route, null);

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        var body = JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
        Assert.Equal(("exe", true), (body.GetProperty("mode").GetString(), body.GetProperty("started").GetBoolean()));
        var launched = await WaitForAsync("exe.txt");
        Assert.Contains("--window-title DorvoZa Dashboard (Dev) :51835", launched);
        Assert.Contains("DASHBOARD_CONTROL_URL=http://127.0.0.1:51835", launched);
        // the working directory and config sit at the enclosing git checkout, if any, else at the app
        Assert.Matches("DASHBOARD_USER_CONFIG_PATH=/.*/DorvoZa.config\n", launched);
    }

    [Fact]
    public async Task Without_a_built_dashboard_it_runs_the_project_and_without_one_it_reports_a_problem()
    {
        var dotnet = Script(Path.Combine(_out, "bin", "dotnet"), "run.txt");
        await using var broker = await StartDevelopmentBrokerAsync(dotnet);

        var missing = await broker.Http.PostAsync(Route, null);
        Assert.Equal(HttpStatusCode.InternalServerError, missing.StatusCode);
        Assert.Contains("Could not resolve Dashboard app directory.", await missing.Content.ReadAsStringAsync());

        Directory.CreateDirectory(AppDir);
        var run = await broker.Http.PostAsync(Route, null);
        Assert.Equal("watch", JsonDocument.Parse(await run.Content.ReadAsStringAsync()).RootElement.GetProperty("mode").GetString());
        Assert.StartsWith($"run --project {Path.Combine(AppDir, "DorvoZa.Web.csproj")} -p:SYSAFENFrameworkAction=Run -- --window-title", await WaitForAsync("run.txt"));
    }

    [Fact]
    public async Task Outside_development_the_route_answers_not_found()
    {
        Script(Path.Combine(AppDir, "bin", "Debug", "net10.0-windows", "win-x64", "DorvoZa.Web.exe"), "exe.txt");
        await using var broker = await Broker.StartAsync(provider);

        Assert.Equal(HttpStatusCode.NotFound, (await broker.Http.PostAsync(Route, null)).StatusCode);
        await Task.Delay(300);
        Assert.False(File.Exists(Path.Combine(_out, "exe.txt")));
    }
}

/// <summary>The OAuth device-code store in {ContentRoot}/data/device-codes.json, through its public calls.</summary>
public sealed class DeviceFlowStoreTests : IDisposable
{
    readonly string _root = Directory.CreateTempSubdirectory("dorvoza-device-").FullName;

    DeviceFlowStore NewStore() =>
        new(WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = _root }).Environment);

    public void Dispose() => Directory.Delete(_root, true);

    [Fact]
    public async Task Device_code_is_created_found_approved_and_kept_across_restarts()
    {
        var store = NewStore();
        var item = await store.CreateAsync("abcd-efgh", 600, "https://id.example/");

        Assert.Equal("ABCD-EFGH", item.UserCode);
        Assert.Equal("https://id.example/device?user_code=ABCD-EFGH", item.VerificationUriComplete);
        Assert.Equal(64, item.DeviceCode.Length);
        Assert.Same(item, await store.GetByUserCodeAsync("abcd-efgh"));
        await store.ApproveAsync("Abcd-Efgh");

        var reloaded = await NewStore().GetByDeviceCodeAsync(item.DeviceCode);
        Assert.Equal(("ABCD-EFGH", "approved"), (reloaded!.UserCode, reloaded.Status));
        Assert.True(File.Exists(Path.Combine(_root, "data", "device-codes.json")));
        // two first calls at once: the second waits for the file instead of working on an empty store
        var fresh = NewStore();
        Assert.All(await Task.WhenAll(fresh.GetByUserCodeAsync("ABCD-EFGH"), fresh.GetByUserCodeAsync("ABCD-EFGH")), Assert.NotNull);
    }

    [Fact]
    public async Task Denied_removed_and_expired_codes()
    {
        var store = NewStore();
        var denied = await store.CreateAsync("DENY", 600, "https://id.example");
        var expired = await store.CreateAsync("GONE", -1, "https://id.example");
        await store.DenyAsync("deny");

        Assert.Equal("denied", (await NewStore().GetByUserCodeAsync("DENY"))!.Status);
        Assert.Null(await store.GetByUserCodeAsync("GONE"));
        Assert.Null(await store.GetByDeviceCodeAsync(expired.DeviceCode));
        // expired codes are dropped from the file when a store loads it
        await NewStore().GetByUserCodeAsync("DENY");
        Assert.DoesNotContain("GONE", await File.ReadAllTextAsync(Path.Combine(_root, "data", "device-codes.json")));

        await store.RemoveAsync(denied);
        Assert.Null(await NewStore().GetByDeviceCodeAsync(denied.DeviceCode));
        await store.ApproveAsync("NOPE");
    }
}
