using System.Collections.Concurrent;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using DorvoZa.Auth;
using DorvoZa.Config;
using DorvoZa.Core;
using Microsoft.AspNetCore.WebUtilities;

namespace DorvoZa.Identity.Tests;

/// <summary>
/// The plugin's config.json manager, template loader and defaults, and the Jira / OneDrive token
/// tools. config.json lives in a temporary folder (DORVOZA_CONFIG_JSON_PATH); templates are written into
/// this test's output folder (the plugin folder) and removed after. The OAuth and Atlassian endpoints
/// are a local server on 127.0.0.1 named by config.json; the test plays the browser through
/// <see cref="IdentityBrowser.Launcher"/>.
/// </summary>
public sealed class PluginConfigAndTokenToolTests : IDisposable
{
    readonly string _dir = Directory.CreateTempSubdirectory("dorvoza-plugin-").FullName;
    readonly string _pluginTemplates = Path.Combine(AppContext.BaseDirectory, "plugin");
    readonly Action<string, string?>? _launcher = IdentityBrowser.Launcher;
    string ConfigPath => Path.Combine(_dir, "config.json");

    public PluginConfigAndTokenToolTests()
    {
        Environment.SetEnvironmentVariable("DORVOZA_CONFIG_JSON_PATH", ConfigPath);
        AppConfig.InvalidateCache();
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("DORVOZA_CONFIG_JSON_PATH", null);
        Environment.SetEnvironmentVariable(AppConfigKeys.MagicRuntimeTokensDirEnv, null);
        Environment.SetEnvironmentVariable(AppConfigKeys.MagicDorvozaNoBrowserLoginEnv, null);
        IdentityBrowser.Launcher = _launcher;
        if (Directory.Exists(_pluginTemplates)) Directory.Delete(_pluginTemplates, true);
        AppConfig.InvalidateCache();
        Directory.Delete(_dir, true);
    }

    void Template(string name, string json)
    {
        Directory.CreateDirectory(_pluginTemplates);
        File.WriteAllText(Path.Combine(_pluginTemplates, name), json);
    }

    void Config(string json)
    {
        File.WriteAllText(ConfigPath, json);
        AppConfig.InvalidateCache();
    }

    JsonObject OnDisk() => JsonNode.Parse(File.ReadAllText(ConfigPath))!.AsObject();

    // ---- config.json jobs ----

    [Fact]
    public void First_load_seeds_config_json_from_the_template_and_later_loads_only_add_missing_keys()
    {
        Template("config.default.json", """{"JiraScope":"read:jira-work offline_access","theme":"dark"}""");

        var first = AppConfig.Load();

        Assert.Equal("dark", first["theme"]!.ToString());
        Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), first["userHomeRoot"]!.ToString());
        Assert.Equal(["delete", "insert", "replace"], OnDisk()["action_types"]!.AsArray().Select(n => n!.ToString()));

        Config("""{"theme":"light","JiraScope":"read:jira-work","workspaces/tokens":"old","userHomeRoot":"/home/other"}""");
        Template("config.default.json", """{"JiraScope":"read:jira-work offline_access","theme":"dark","lang":"pt"}""");
        var later = AppConfig.Load();

        Assert.Equal(("light", "pt"), (later["theme"]!.ToString(), later["lang"]!.ToString()));
        Assert.Equal("read:jira-work offline_access", later["JiraScope"]!.ToString());
        Assert.False(OnDisk().ContainsKey("workspaces/tokens"));
        Assert.NotEqual("/home/other", OnDisk()["userHomeRoot"]!.ToString());
    }

    [Fact]
    public void MutateField_sets_keeps_empty_strings_and_removes_on_null()
    {
        Config("""{"a":"1","b":"2"}""");

        AppConfig.MutateField("a", "x");
        AppConfig.MutateField("c", "");
        AppConfig.MutateField("b", null);

        var doc = OnDisk();
        Assert.Equal(("x", ""), (doc["a"]!.ToString(), doc["c"]!.ToString()));
        Assert.False(doc.ContainsKey("b"));
        Assert.Null(AppConfig.GetConfigValue("c"));
        Assert.Throws<ArgumentException>(() => AppConfig.MutateField(" ", "v"));
    }

    [Fact]
    public void Array_fields_append_without_case_insensitive_duplicates_and_remove_every_match()
    {
        Config("""{"ignore_src_path":["src/"]}""");

        AppConfig.AppendToArrayField("ignore_src_path", "SRC/");
        AppConfig.AppendToArrayField("ignore_src_path", "lib/");
        AppConfig.AppendToArrayField("ignore_new_path", "bin/");
        Assert.Equal(["src/", "lib/"], OnDisk()["ignore_src_path"]!.AsArray().Select(n => n!.ToString()));
        Assert.Equal(["bin/"], OnDisk()["ignore_new_path"]!.AsArray().Select(n => n!.ToString()));

        AppConfig.AppendToArrayField("ignore_src_path", "Src/");
        File.WriteAllText(ConfigPath, """{"ignore_src_path":["src/","lib/","SRC/"]}""");
        AppConfig.RemoveFromArrayField("ignore_src_path", "Src/");
        Assert.Equal(["lib/"], OnDisk()["ignore_src_path"]!.AsArray().Select(n => n!.ToString()));

        var before = File.ReadAllText(ConfigPath);
        AppConfig.RemoveFromArrayField("missing_path", "x");
        Assert.Equal(before, File.ReadAllText(ConfigPath));
    }

    [Fact]
    public void PatchConfig_and_SetConfigValue_persist_and_the_next_read_sees_them()
    {
        Config("""{"a":"1"}""");
        Assert.Equal("1", AppConfig.GetConfigValue("a"));

        AppConfig.PatchConfig(doc => doc["n"] = 5);
        AppConfig.SetConfigValue("a", "2");

        Assert.Equal(("2", "5"), (AppConfig.GetConfigValue("a"), AppConfig.GetConfigValue("n")));
        Assert.Equal(5, OnDisk()["n"]!.GetValue<int>());
    }

    [Fact]
    public void Reads_treat_empty_and_the_legacy_placeholder_as_missing_and_path_overrides_come_first()
    {
        Config($$"""{"x":"","y":"{{TemplateLoader.LegacyConfluenceControlPlaceholder}}","jiraTokensDir":"/in/file"}""");
        Assert.Null(AppConfig.GetConfigValue("x"));
        Assert.Null(AppConfig.GetConfigValue("y"));
        Assert.Equal("/in/file", AppConfig.GetConfigValue("jiraTokensDir"));

        Environment.SetEnvironmentVariable(AppConfigKeys.MagicRuntimeTokensDirEnv, "/from/env");
        Assert.Equal("/from/env", AppConfig.GetConfigValue("jiraTokensDir"));
        AppConfig.SetConfigValue("jiraTokensDir", "/set/env");
        Assert.Equal("/set/env", Environment.GetEnvironmentVariable(AppConfigKeys.MagicRuntimeTokensDirEnv));
        Assert.Equal("/in/file", OnDisk()["jiraTokensDir"]!.ToString());
    }

    [Fact]
    public void WriteDefaultConfig_writes_the_file_plus_missing_template_keys_to_the_default_template()
    {
        Template("config.default.json", """{"theme":"dark","lang":"pt"}""");
        Config("""{"theme":"light"}""");

        AppConfig.WriteDefaultConfig();

        var written = JsonNode.Parse(File.ReadAllText(Path.Combine(_pluginTemplates, "config.default.json")))!.AsObject();
        Assert.Equal(("light", "pt"), (written["theme"]!.ToString(), written["lang"]!.ToString()));
        Assert.Equal("""{"theme":"light"}""", File.ReadAllText(ConfigPath));
    }

    [Fact]
    public void CredentialFieldsCompactJson_names_the_client_id_and_never_a_secret()
    {
        Config("""{"JiraClientId":"cid","plugin_r_key":"secret","atlassian_r_key":"secret"}""");

        var json = AppConfig.CredentialFieldsCompactJson();

        Assert.Equal("{\n  \"atlassian_client_id\": \"cid\",\n  \"plugin_r_key\": \"\",\n  \"atlassian_r_key\": \"\"\n}",
            json.ReplaceLineEndings("\n"));
    }

    // ---- templates and defaults ----

    [Fact]
    public void Permission_policy_takes_the_policy_file_or_else_only_the_permission_keys_of_the_config_template()
    {
        Template("config.default.json", """{"plan":"apply","theme":"dark"}""");
        var fromConfig = TemplateLoader.PermissionPolicyJsonObject();
        Assert.Equal(("apply", "5"), (fromConfig["plan"]!.ToString(), fromConfig["latest_api_level"]!.ToString()));
        Assert.False(fromConfig.ContainsKey("theme"));

        Template("pr_policy.default.json", """{"implement":"apply"}""");
        var fromPolicy = TemplateLoader.PermissionPolicyJsonObject();
        Assert.Equal(("dry_run", "apply"), (fromPolicy["plan"]!.ToString(), fromPolicy["implement"]!.ToString()));

        Assert.Equal("""{"implement":"apply"}""", TemplateLoader.ResolveTemplateText("policy", AppContext.BaseDirectory));
        Assert.Null(TemplateLoader.ResolveTemplateText("config", _dir));
        Assert.Throws<ArgumentException>(() => TemplateLoader.ResolveTemplateText("other", _dir));
    }

    [Fact]
    public void DefaultsRoot_layers_runtime_defaults_policy_and_the_floor()
    {
        Template("pr_policy.default.json", """{"dependency_cap":"7"}""");

        var root = StandardPaths.DefaultsRoot();

        Assert.Equal("7", root.GetProperty("dependency_cap").GetString());
        Assert.Equal("1", root.GetProperty("minimum_api_level").GetString());
        Assert.Equal("Minimal API Payload Document", root.GetProperty("payload_target").GetString());
        Assert.Equal("", root.GetProperty("requestId").GetString());
        Assert.Equal("", root.GetProperty("request_id").GetString());
    }

    // ---- Jira ----

    [Fact]
    public async Task Jira_interactive_login_stores_the_pair_and_the_first_cloud_id()
    {
        using var server = new OAuthServer();
        Config(server.ConfigJson);
        server.PlayBrowser();
        var store = new MemoryTokenStore();

        var cloud = await JiraTokenManager.InteractiveLoginAsync(store).WaitAsync(TimeSpan.FromSeconds(30));

        Assert.Equal("cloud-1", cloud);
        Assert.Equal("cloud-1", store["jira.cloud"]);
        Assert.Equal(("access-1", "refresh-1"), (store["jira.access"], store["jira.refresh"]));
        Assert.InRange(FunctionHelpers.TryParseIsoTime(store["jira.expires"])!.Value, DateTimeOffset.UtcNow.AddMinutes(59), DateTimeOffset.UtcNow.AddMinutes(61));
        Assert.Equal("jira-app", server.Authorize!["client_id"]);
        Assert.Equal("api.atlassian.com", server.Authorize["audience"]);
    }

    [Fact]
    public async Task Jira_tool_session_returns_a_fresh_token_and_refreshes_one_within_a_minute_of_expiry()
    {
        using var server = new OAuthServer();
        Config(server.ConfigJson);
        var store = new MemoryTokenStore
        {
            ["jira.access"] = "still-good",
            ["jira.refresh"] = "good-rt",
            ["jira.expires"] = DateTimeOffset.UtcNow.AddMinutes(5).ToString("O")
        };
        Assert.Equal("still-good", await JiraToolSession.GetAccessTokenAsync(store));

        store["jira.expires"] = DateTimeOffset.UtcNow.AddSeconds(45).ToString("O");
        Assert.Equal("access-2", await JiraToolSession.GetAccessTokenAsync(store));
        Assert.Equal(("access-2", "refresh-1", "cloud-1"), (store["jira.access"], store["jira.refresh"], store["jira.cloud"]));
    }

    [Theory]
    [InlineData(true, "bad-rt")]
    [InlineData(false, "good-rt")]
    public async Task Jira_without_a_usable_refresh_and_no_browser_login_throws(bool useOAuth, string refresh)
    {
        using var server = new OAuthServer();
        Config(server.ConfigJson.Replace("\"UseJiraOAuth\":true", $"\"UseJiraOAuth\":{useOAuth.ToString().ToLowerInvariant()}"));
        var store = new MemoryTokenStore { ["jira.access"] = "old", ["jira.refresh"] = refresh };

        var e = await Assert.ThrowsAsync<InvalidOperationException>(() => JiraTokenManager.GetAccessTokenAsync(store));

        Assert.StartsWith("Jira token missing or expired.", e.Message);
        Assert.Equal("old", store["jira.access"]);
    }

    [Fact]
    public async Task Jira_browser_login_is_refused_for_a_placeholder_client_id_or_when_browsers_are_off()
    {
        using var server = new OAuthServer();
        var opened = false;
        IdentityBrowser.Launcher = (_, _) => opened = true;
        Config(server.ConfigJson.Replace("jira-app", AppConfig.CredentialStoreSecretPlaceholder));
        await Assert.ThrowsAsync<InvalidOperationException>(() => JiraTokenManager.GetAccessTokenAsync(new MemoryTokenStore(), allowBrowserLogin: true));

        Config(server.ConfigJson);
        Environment.SetEnvironmentVariable(AppConfigKeys.MagicDorvozaNoBrowserLoginEnv, "1");
        var e = await Assert.ThrowsAsync<InvalidOperationException>(() => JiraTokenManager.InteractiveLoginAsync(new MemoryTokenStore()));
        Assert.Contains("from your own terminal", e.Message);
        Assert.False(opened);
    }

    [Fact]
    public async Task Jira_login_fails_on_a_denied_consent_or_a_forged_state()
    {
        using var server = new OAuthServer();
        Config(server.ConfigJson);
        var store = new MemoryTokenStore();

        server.PlayBrowser(q => $"{q["redirect_uri"]}?error=access_denied&state={q["state"]}");
        var denied = await Assert.ThrowsAsync<InvalidOperationException>(() => JiraTokenManager.InteractiveLoginAsync(store).WaitAsync(TimeSpan.FromSeconds(30)));
        Assert.Contains("access_denied", denied.Message);

        server.PlayBrowser(q => $"{q["redirect_uri"]}?code=c&state=forged");
        await Assert.ThrowsAsync<InvalidOperationException>(() => JiraTokenManager.InteractiveLoginAsync(store).WaitAsync(TimeSpan.FromSeconds(30)));
        Assert.False(store.ContainsKey("jira.access"));
    }

    [Fact]
    public void Cloud_id_probe_takes_the_first_non_blank_id_and_is_empty_on_errors()
    {
        using var server = new OAuthServer();
        Config(server.ConfigJson);

        Assert.Equal("cloud-1", JiraCloudIdProbe.Fetch("access-1"));
        Assert.Equal("", JiraCloudIdProbe.Fetch("unknown-token"));
    }

    // ---- OneDrive ----

    [Fact]
    public async Task OneDrive_interactive_login_stores_tokens_and_a_utc_expiry()
    {
        using var server = new OAuthServer();
        Config(server.ConfigJson);
        server.PlayBrowser();
        var store = new MemoryTokenStore();

        await OneDriveTokenManager.InteractiveLoginAsync(store).WaitAsync(TimeSpan.FromSeconds(30));

        Assert.Equal(("access-1", "refresh-1"), (store["ms.access"], store["ms.refresh"]));
        Assert.EndsWith("Z", store["ms.expires"]);
        Assert.Equal("ms-app", server.Authorize!["client_id"]);
        Assert.Equal("/common/oauth2/v2.0/authorize", server.AuthorizePath);
    }

    [Fact]
    public async Task OneDrive_tool_session_refreshes_within_two_minutes_of_expiry_and_keeps_the_refresh_token()
    {
        using var server = new OAuthServer();
        Config(server.ConfigJson);
        var store = new MemoryTokenStore
        {
            ["ms.access"] = "old",
            ["ms.refresh"] = "good-rt",
            ["ms.expires"] = DateTimeOffset.UtcNow.AddSeconds(90).ToString("O")
        };
        server.OmitRefreshToken = true;

        Assert.Equal("access-2", await OneDriveToolSession.GetAccessTokenAsync(store, allowInteractiveLogin: true));
        Assert.Equal("good-rt", store["ms.refresh"]);
        Assert.Equal("access-2", await OneDriveToolSession.GetAccessTokenAsync(store));
    }

    [Fact]
    public async Task OneDrive_without_a_refresh_token_or_with_a_refused_one_throws()
    {
        using var server = new OAuthServer();
        Config(server.ConfigJson);

        var none = await Assert.ThrowsAsync<InvalidOperationException>(() => OneDriveTokenManager.GetAccessTokenAsync(new MemoryTokenStore()));
        Assert.StartsWith("No Microsoft Graph credentials stored.", none.Message);

        var refused = await Assert.ThrowsAsync<InvalidOperationException>(() =>
            OneDriveTokenManager.GetAccessTokenAsync(new MemoryTokenStore { ["ms.refresh"] = "bad-rt" }));
        Assert.StartsWith("Failed to refresh Microsoft Graph token", refused.Message);
    }

    /// <summary>An in-memory credential store.</summary>
    sealed class MemoryTokenStore : Dictionary<string, string>, ITokenStore
    {
        Task<string?> Read(string key) => Task.FromResult(TryGetValue(key, out var v) ? v : null);
        Task Write(string key, string? value) { if (value is null) Remove(key); else this[key] = value; return Task.CompletedTask; }

        public Task<string?> ReadJiraAccessTokenAsync(CancellationToken ct = default) => Read("jira.access");
        public Task<string?> ReadJiraRefreshTokenAsync(CancellationToken ct = default) => Read("jira.refresh");
        public Task<string?> ReadJiraExpiresAtUtcAsync(CancellationToken ct = default) => Read("jira.expires");
        public async Task WriteJiraTokensAsync(string accessToken, string? refreshToken, string? expiresAtUtc, CancellationToken ct = default)
        {
            await Write("jira.access", accessToken);
            await Write("jira.refresh", refreshToken);
            await Write("jira.expires", expiresAtUtc);
        }
        public Task WriteJiraCloudIdAsync(string cloudId, CancellationToken ct = default) => Write("jira.cloud", cloudId);
        public Task<string?> ReadMicrosoftAccessTokenAsync(CancellationToken ct = default) => Read("ms.access");
        public Task<string?> ReadMicrosoftRefreshTokenAsync(CancellationToken ct = default) => Read("ms.refresh");
        public Task<string?> ReadMicrosoftExpiresAtUtcAsync(CancellationToken ct = default) => Read("ms.expires");
        public Task WriteMicrosoftAccessTokenAsync(string accessToken, CancellationToken ct = default) => Write("ms.access", accessToken);
        public Task WriteMicrosoftRefreshTokenAsync(string refreshToken, CancellationToken ct = default) => Write("ms.refresh", refreshToken);
        public Task WriteMicrosoftExpiresAtUtcAsync(string expiresAtUtc, CancellationToken ct = default) => Write("ms.expires", expiresAtUtc);
    }

    /// <summary>
    /// Authorization server and Atlassian API on 127.0.0.1, on the paths of auth.atlassian.com and of
    /// login.microsoftonline.com/common: authorize redirects with a code, the token endpoints check the PKCE
    /// verifier and take refresh token "good-rt", and accessible-resources answers for the access token it issued.
    /// </summary>
    sealed class OAuthServer : IDisposable
    {
        readonly LocalHttpServer _server;
        readonly ConcurrentDictionary<string, string> _challenges = new();
        static readonly HttpClient Browser = new();
        public Dictionary<string, string>? Authorize { get; private set; }
        public string? AuthorizePath { get; private set; }
        public bool OmitRefreshToken { get; set; }

        public OAuthServer() => _server = new LocalHttpServer(Handle);

        public string ConfigJson =>
            $$"""{"JiraClientId":"jira-app","UseJiraOAuth":true,"JiraAuthBaseUrl":"{{_server.Url}}","JiraApiBaseUrl":"{{_server.Url}}","MicrosoftAuthority":"{{_server.Url}}common","{{AppConfigKeys.MicrosoftClientId}}":"ms-app"}""";

        /// <summary>The browser: opens the authorize URL (or, given a target, goes straight to it).</summary>
        public void PlayBrowser(Func<Dictionary<string, string>, string>? target = null) =>
            IdentityBrowser.Launcher = (url, caller) =>
            {
                var query = QueryHelpers.ParseQuery(new Uri(url).Query).ToDictionary(p => p.Key, p => p.Value.ToString());
                _ = Task.Run(() => Browser.GetAsync(target is null ? url : target(query)));
            };

        async Task Handle(HttpListenerContext ctx, string body)
        {
            var path = ctx.Request.Url!.AbsolutePath;
            if (path is "/authorize" or "/common/oauth2/v2.0/authorize")
            {
                var q = QueryHelpers.ParseQuery(ctx.Request.Url.Query).ToDictionary(p => p.Key, p => p.Value.ToString());
                (Authorize, AuthorizePath) = (q, path);
                var code = Guid.NewGuid().ToString("N");
                _challenges[code] = q["code_challenge"];
                ctx.Response.Redirect($"{q["redirect_uri"]}?code={code}&state={Uri.EscapeDataString(q["state"])}");
                return;
            }

            if (path is "/oauth/token" or "/common/oauth2/v2.0/token" && ctx.Request.HttpMethod == "POST")
            {
                var form = QueryHelpers.ParseQuery(body);
                string? access = null;
                if (form["grant_type"] == "authorization_code" && _challenges.TryRemove(form["code"].ToString(), out var challenge) &&
                    WebEncoders.Base64UrlEncode(SHA256.HashData(Encoding.ASCII.GetBytes(form["code_verifier"].ToString()))) == challenge)
                    access = "access-1";
                else if (form["grant_type"] == "refresh_token" && form["refresh_token"] == "good-rt")
                    access = "access-2";
                if (access is null) { ctx.Response.StatusCode = 400; return; }
                await LocalHttpServer.Reply(ctx, 200, access == "access-2" && OmitRefreshToken
                    ? new { access_token = access, expires_in = 3600 }
                    : new { access_token = access, refresh_token = "refresh-1", expires_in = 3600 });
                return;
            }

            if (path == "/oauth/token/accessible-resources")
            {
                var bearer = ctx.Request.Headers["Authorization"];
                if (bearer is not ("Bearer access-1" or "Bearer access-2")) { ctx.Response.StatusCode = 401; return; }
                await LocalHttpServer.Reply(ctx, 200, new object[] { new { id = "  " }, new { id = " cloud-1 " }, new { id = "cloud-2" } });
                return;
            }

            ctx.Response.StatusCode = 404;
        }

        public void Dispose() => _server.Dispose();
    }
}
