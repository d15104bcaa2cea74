using System.IO.Compression;
using System.Net;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using DalmeVio;
using DalmeVio.ServerEndpoints;
using DalmeVio.Communication.Models;
using DeployTool;
using DorvoZa.Auth;
using DorvoZa.Auth.Models;
using DorvoZa.Core.Auth;
using DorvoZa.Infrastructure.Services.Installation;
using DorvoZa.Web.Identity.Http;
using DorvoZa.Web.Identity.Services.Apps;

namespace DorvoZa.Identity.Tests;

/// <summary>
/// The desktop and app leftovers, called through their own public API. One class, so the
/// tests that share the token folder, the command bridge or the working directory run one by one.
/// </summary>
public class DesktopLeftoversTests
{
    // ---- PersistentTokenStorage ----

    /// <summary>Moves the user's DorvoZa-SMU token folder aside for one test and puts it back.</summary>
    sealed class TokenFolderScope : IDisposable
    {
        readonly string _folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DorvoZa-SMU");
        readonly string _legacy = Path.Combine(AppContext.BaseDirectory, "DorvoZa-SMU");
        readonly string _aside;

        public TokenFolderScope()
        {
            _aside = _folder + ".aside-" + Guid.NewGuid().ToString("N");
            if (Directory.Exists(_folder)) Directory.Move(_folder, _aside);
            if (Directory.Exists(_legacy)) Directory.Delete(_legacy, true);
        }

        public string Legacy(string name) => Path.Combine(Directory.CreateDirectory(_legacy).FullName, name);
        public string Current(string name) => Path.Combine(_folder, name);

        public void Dispose()
        {
            if (Directory.Exists(_folder)) Directory.Delete(_folder, true);
            if (Directory.Exists(_legacy)) Directory.Delete(_legacy, true);
            if (Directory.Exists(_aside)) Directory.Move(_aside, _folder);
        }
    }

    [Fact]
    public async Task TokenStorage_keeps_tokens_and_remembered_users_between_sessions()
    {
        using var scope = new TokenFolderScope();
        var first = new PersistentTokenStorage();
        await first.SaveTokenAsync(new AuthToken());
        await first.SaveRefreshTokenAsync(new AuthenticatorRefreshTokenResponse { UserName = "ann" });
        await first.AddOrUpdatePreviousUserAsync("ann", "desktop");

        var next = new PersistentTokenStorage();
        Assert.NotNull(await next.GetTokenAsync());
        Assert.Equal("ann", (await next.GetRefreshTokenAsync())!.UserName);
        var user = Assert.Single(await next.GetPreviousUsersAsync());
        Assert.Equal(("ann", "desktop"), (user.Username, user.ClientId));
        var cancelled = new PersistentTokenStorage();
        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => cancelled.GetPreviousUsersAsync(new CancellationToken(true)));
        await cancelled.AddOrUpdatePreviousUserAsync("bob", null);
        Assert.Equal(2, (await new PersistentTokenStorage().GetPreviousUsersAsync()).Count);

        await next.RemoveTokenAsync();
        await next.RemoveRefreshTokenAsync();
        Assert.Null(await new PersistentTokenStorage().GetTokenAsync());
        Assert.Null(await new PersistentTokenStorage().GetRefreshTokenAsync());
    }

    [Fact]
    public async Task TokenStorage_moves_legacy_files_only_where_no_current_file_exists()
    {
        using var scope = new TokenFolderScope();
        File.WriteAllText(scope.Legacy("refresh-token.json"), """{"UserName":"legacy"}""");
        File.WriteAllText(scope.Legacy("auth-token.json"), "{}");
        Directory.CreateDirectory(Path.GetDirectoryName(scope.Current("x"))!);
        File.WriteAllText(scope.Current("auth-token.json"), "{}");

        var storage = new PersistentTokenStorage();

        Assert.Equal("legacy", (await storage.GetRefreshTokenAsync())!.UserName);
        Assert.False(File.Exists(scope.Legacy("refresh-token.json")));
        Assert.True(File.Exists(scope.Legacy("auth-token.json")));
    }

    [Fact]
    public async Task TokenStorage_previous_users_match_case_insensitively_and_survive_a_damaged_file()
    {
        using var scope = new TokenFolderScope();
        var storage = new PersistentTokenStorage();
        await storage.AddOrUpdatePreviousUserAsync("Ann", "c1");
        await storage.AddOrUpdatePreviousUserAsync("ann", null);
        var entry = Assert.Single(new PersistentTokenStorage().GetPreviousUsers());
        Assert.Equal(("Ann", "c1"), (entry.Username, entry.ClientId));

        await storage.RemovePreviousUserAsync("ANN");
        Assert.Empty(await new PersistentTokenStorage().GetPreviousUsersAsync());

        File.WriteAllText(scope.Current("previous-users.json"), "{ not json");
        Assert.Empty(await new PersistentTokenStorage().GetPreviousUsersAsync());
    }

    [Theory]
    [InlineData("ann", "ann", true)]
    [InlineData("ann", "Ann", false)]
    [InlineData("ann", null, false)]
    [InlineData(null, "bob", true)]
    public async Task TokenStorage_clears_a_refresh_token_stored_for_another_user(string? stored, string? current, bool kept)
    {
        using var scope = new TokenFolderScope();
        await new PersistentTokenStorage().SaveRefreshTokenAsync(new AuthenticatorRefreshTokenResponse { UserName = stored });

        var storage = new PersistentTokenStorage();
        await storage.ClearDifferentUserRefreshTokensAsync(current);

        Assert.Equal(kept, await new PersistentTokenStorage().GetRefreshTokenAsync() is not null);
    }

    // ---- SelfInstallationManager (Windows-only at run time) ----

    [Fact]
    public async Task SelfInstaller_off_Windows_finds_no_installation_and_install_fails_with_its_reason()
    {
        if (OperatingSystem.IsWindows()) return; // would install into the real %LOCALAPPDATA%\Programs
        var manager = new SelfInstallationManager();
        Assert.False(manager.IsInstalled());
        Assert.Null(manager.GetInstalledVersion());

        // The test host's folder holds no DorvoZa.exe, so the copy is refused after the file copy.
        var install = await manager.InstallAsync();
        Assert.False(install.Success);
        Assert.Equal("DorvoZa.exe lipsă", install.Message);

        var uninstall = await manager.UninstallAsync();
        Assert.True(uninstall.Success);
        Assert.False(Directory.Exists(Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Programs", "DorvoZa")));
    }

    // ---- small rules: reporting URL, PKCE pair, redirect script ----

    [Theory]
    [InlineData(UpdateChannel.Custom, ReportingBaseUrl.Custom)]
    [InlineData(UpdateChannel.Stable, ReportingBaseUrl.Stable)]
    public void ReportingBaseUrl_resolves_the_channel_host(UpdateChannel channel, string expected) =>
        Assert.Equal(expected, ReportingBaseUrl.Resolve(channel));

    [Theory]
    [InlineData("https://r.example/", "/v1/report", "https://r.example/v1/report")]
    [InlineData("https://r.example//", "//v1", "https://r.example/v1")]
    [InlineData("https://r.example", "v1", "https://r.example/v1")]
    public void ReportingBaseUrl_combines_with_exactly_one_slash(string baseUrl, string path, string expected) =>
        Assert.Equal(expected, ReportingBaseUrl.Combine(baseUrl, path));

    [Fact]
    public void OidcPkce_creates_a_fresh_S256_pair()
    {
        var (verifier, challenge) = OidcPkce.CreatePair();
        Assert.Matches("^[A-Za-z0-9_-]{43}$", verifier);
        var expected = Convert.ToBase64String(SHA256.HashData(Encoding.ASCII.GetBytes(verifier)))
            .TrimEnd('=').Replace('+', '-').Replace('/', '_');
        Assert.Equal(expected, challenge);
        Assert.NotEqual(verifier, OidcPkce.CreatePair().Verifier);
    }

    [Theory]
    [InlineData("<html><body>x</body></html>", "<html><body>x<script>", "</script></body></html>")]
    [InlineData("<p>x</p>", "<p>x</p><script>", "</script>")]
    public void InjectRedirectScript_goes_before_the_closing_body_or_at_the_end(string page, string start, string end)
    {
        var result = page.InjectRedirectScript(null!);
        Assert.StartsWith(start, result);
        Assert.EndsWith(end, result);
        Assert.Contains("window.location.reload()", result);
    }

    // ---- LLM tool bridge: the request/response endpoints ----

    static async Task DrainBridge()
    {
        var responses = new ResponseEndpoint(CommunicationBridge.GetInstance());
        while (await responses.ReceiveAsync() is not null) { }
    }

    [Fact]
    public async Task Endpoints_pass_responses_over_the_bridge_last_first()
    {
        await DrainBridge();
        var bridge = CommunicationBridge.GetInstance();
        var a = new CommandResponse("a", "1");
        var b = new CommandResponse("b", "2");
        await new RequestEndpoint(bridge).SendAllAsync([a, b]);

        var responses = new ResponseEndpoint(bridge);
        Assert.Same(b, await responses.ReceiveAsync());
        Assert.Same(a, await responses.ReceiveAsync());
        Assert.Null(await responses.ReceiveAsync());
    }

    [Fact]
    public async Task Endpoints_refuse_once_cancelled()
    {
        var cancelled = new CancellationToken(true);
        var bridge = CommunicationBridge.GetInstance();
        await Assert.ThrowsAsync<OperationCanceledException>(() =>
            new RequestEndpoint(bridge) { CancellationToken = cancelled }.SendAsync(new CommandResponse("a", "1")));
        await Assert.ThrowsAsync<OperationCanceledException>(() =>
            new ResponseEndpoint(bridge) { CancellationToken = cancelled }.ReceiveAsync());
    }

    // ---- DalmeVio account client, Downloads folder ----

    /// <summary>Answers each GET with the body given for its path (404 for any other), on 127.0.0.1.</summary>
    static async Task<T> WithAccountServer<T>(Dictionary<string, string> bodies, Func<DalmeVio.AccountService, Task<T>> call)
    {
        using var server = new LocalHttpServer((ctx, _) => bodies.TryGetValue(ctx.Request.Url!.AbsolutePath, out var body)
            ? LocalHttpServer.Reply(ctx, 200, JsonDocument.Parse(body).RootElement)
            : LocalHttpServer.Reply(ctx, 404));
        var before = Environment.GetEnvironmentVariable("DALMEVIO_API_URL");
        Environment.SetEnvironmentVariable("DALMEVIO_API_URL", server.Url.TrimEnd('/'));
        try
        {
            using var http = new HttpClient();
            return await call(new DalmeVio.AccountService(http));
        }
        finally
        {
            Environment.SetEnvironmentVariable("DALMEVIO_API_URL", before);
        }
    }

    [Fact]
    public async Task AccountService_reads_basic_and_tier_data_from_the_account_server()
    {
        var bodies = new Dictionary<string, string>
        {
            ["/user/main/basic"] = """{"status":"OK","data":{}}""",
            ["/user/main/tier"] = "{}",
        };
        var (basic, tier) = await WithAccountServer(bodies, async s => (await s.GetBasicInfoAsync(), await s.GetTierDataAsync()));
        Assert.NotNull(basic);
        Assert.NotNull(tier);
    }

    [Theory]
    [InlineData("""{"Status":"DENIED","Message":"no account"}""", "Upload failed: no account")]
    [InlineData("""{"status":"ok","data":{}}""", "Upload failed: ")]
    [InlineData("null", "Upload failed: ")]
    public async Task AccountService_throws_the_server_message_unless_status_is_OK(string body, string message)
    {
        var bodies = new Dictionary<string, string> { ["/user/main/basic"] = body };
        var ex = await Assert.ThrowsAsync<Exception>(() => WithAccountServer(bodies, s => s.GetBasicInfoAsync()));
        Assert.Equal(message, ex.Message);
    }

    [Fact]
    public void KnownFolders_needs_Windows_for_the_Downloads_folder()
    {
        if (OperatingSystem.IsWindows())
            Assert.True(Path.IsPathRooted(KnownFolders.GetDownloadPath()));
        else
            Assert.Throws<PlatformNotSupportedException>(() => KnownFolders.GetDownloadPath());
    }

    // ---- HTTP client wrapper ----

    [Fact]
    public void RefitApiClient_sets_bearer_and_user_agent_headers_and_refuses_others()
    {
        using var http = new HttpClient();
        var client = new RefitApiClient(http);

        client.SetHeader(HttpRequestHeader.Authorization, "tok");
        client.SetHeader(HttpRequestHeader.UserAgent, "tester/2");

        Assert.Equal(new AuthenticationHeaderValue("Bearer", "tok"), http.DefaultRequestHeaders.Authorization);
        Assert.Equal("tester/2", http.DefaultRequestHeaders.UserAgent.ToString());
        Assert.Throws<ArgumentOutOfRangeException>(() => client.SetHeader(HttpRequestHeader.Cookie, "x"));
    }

    // ---- release coordinator ----

    sealed class DeployContext(string version) : IDeployToolContext
    {
        public DeployToolConfig Config { get; } = new() { Version = version };
    }

    [Fact]
    public async Task ReleaseCoordinator_packs_the_setup_folder_and_records_the_archive_hash()
    {
        var cwd = Directory.GetCurrentDirectory();
        var setup = Path.Combine(cwd, "Setup");
        var zip = Path.Combine(cwd, "DorvoZa-9.8.7.zip");
        var record = Path.Combine(cwd, "dependency-hash.json");
        try
        {
            Directory.CreateDirectory(setup);
            File.WriteAllText(Path.Combine(setup, "DorvoZa.exe"), "binary");

            await new ReleaseCoordinator(new DeployContext("9.8.7")).ExecuteReleaseAsync();

            using (var archive = ZipFile.OpenRead(zip))
                Assert.Equal("DorvoZa.exe", Assert.Single(archive.Entries).FullName);
            using var json = JsonDocument.Parse(File.ReadAllText(record));
            Assert.Equal("9.8.7", json.RootElement.GetProperty("version").GetString());
            Assert.Equal(Convert.ToHexStringLower(SHA256.HashData(File.ReadAllBytes(zip))),
                json.RootElement.GetProperty("sha256").GetString());

            // With nothing to pack no archive is made and the recorded hash is left alone.
            File.Delete(record);
            Directory.Delete(setup, true);
            await new ReleaseCoordinator(new DeployContext("9.8.8")).ExecuteReleaseAsync();
            Assert.False(File.Exists(record));
            Assert.False(File.Exists(Path.Combine(cwd, "DorvoZa-9.8.8.zip")));
        }
        finally
        {
            if (Directory.Exists(setup)) Directory.Delete(setup, true);
            File.Delete(zip);
            File.Delete(record);
        }
    }
}
