using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using DorvoZa.Common;
using DorvoZa.Contracts.Configure;
using DorvoZa.Identity.Configuration;
using DorvoZa.Identity.Helpers;
using DorvoZa.Identity.Models;
using DorvoZa.Identity.Requests;
using DorvoZa.Identity.Services;
using Duende.IdentityModel.OidcClient.Browser;
using Microsoft.Extensions.Logging.Abstractions;

namespace DorvoZa.Identity.Tests;

/// <summary>
/// These tests share the process-wide settings folder (DORVOZA_CONFIG_DIR), PATH and the static
/// settings of the code under test, so they run one after another.
/// </summary>
[CollectionDefinition("shared-settings", DisableParallelization = true)]
public class SharedSettingsCollection
{
    public static readonly string ConfigDir = Init();

    static string Init()
    {
        var dir = Path.Combine(Path.GetTempPath(), "dorvoza-config-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("DORVOZA_CONFIG_DIR", dir);
        return dir;
    }

    /// <summary>Puts a shell script under the given name into a fresh folder at the front of PATH.</summary>
    public static (string Dir, string ArgsFile, IDisposable Restore) FakeProgram(string name)
    {
        var dir = Directory.CreateTempSubdirectory("dorvoza-bin").FullName;
        var argsFile = Path.Combine(dir, "args.txt");
        var script = Path.Combine(dir, name);
        File.WriteAllText(script, $"#!/bin/sh\nprintf '%s\\n' \"$@\" > '{argsFile}.part'\nmv '{argsFile}.part' '{argsFile}'\n");
        File.SetUnixFileMode(script, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
        var oldPath = Environment.GetEnvironmentVariable("PATH");
        Environment.SetEnvironmentVariable("PATH", dir + ":" + oldPath);
        return (dir, argsFile, new Restore(() => Environment.SetEnvironmentVariable("PATH", oldPath)));
    }

    public static async Task<string[]> WaitForLines(string file)
    {
        for (var i = 0; i < 100 && !File.Exists(file); i++) await Task.Delay(50);
        return File.ReadAllLines(file);
    }

    sealed class Restore(Action a) : IDisposable { public void Dispose() => a(); }
}

/// <summary>
/// A bare HTTP/1.1 server on 127.0.0.1 that answers whatever Host or request target it is sent
/// (a VPN peer reached by an IPv6 literal, or an HTTP proxy).
/// </summary>
sealed class RawHttpServer : IDisposable
{
    readonly TcpListener _listener = new(IPAddress.Loopback, 0);
    public int Port { get; }
    public List<(string RequestLine, Dictionary<string, string> Headers, string Body)> Requests { get; } = [];

    public RawHttpServer(Func<string, string, (int Status, string Body)> handle)
    {
        _listener.Start();
        Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
        _ = Task.Run(async () =>
        {
            while (true)
            {
                TcpClient client;
                try { client = await _listener.AcceptTcpClientAsync(); } catch { return; }
                using (client)
                {
                    var stream = client.GetStream();
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    var requestLine = await reader.ReadLineAsync() ?? "";
                    var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    string? line;
                    while (!string.IsNullOrEmpty(line = await reader.ReadLineAsync()))
                    {
                        var colon = line.IndexOf(':');
                        headers[line[..colon]] = line[(colon + 1)..].Trim();
                    }
                    var body = "";
                    if (headers.TryGetValue("Content-Length", out var len) && int.Parse(len) > 0)
                    {
                        var buf = new char[int.Parse(len)];
                        var read = 0;
                        while (read < buf.Length) read += await reader.ReadAsync(buf, read, buf.Length - read);
                        body = new string(buf);
                    }
                    lock (Requests) Requests.Add((requestLine, headers, body));
                    var (status, reply) = handle(requestLine, body);
                    var bytes = Encoding.UTF8.GetBytes(reply);
                    var head = $"HTTP/1.1 {status} X\r\nContent-Type: application/json\r\nContent-Length: {bytes.Length}\r\nConnection: close\r\n\r\n";
                    await stream.WriteAsync(Encoding.ASCII.GetBytes(head));
                    await stream.WriteAsync(bytes);
                }
            }
        });
    }

    public void Dispose() => _listener.Stop();
}

/// <summary>GitHubService, CredentialStore, KeychainService, ProcessService, SSO browser, AuthenticationApi, VPN probe and VM dispatcher.</summary>
[Collection("shared-settings")]
public class ServicesLeftoversTests
{
    readonly string _configDir = SharedSettingsCollection.ConfigDir;

    // ---- GitHubService.IsLabGoldTierAsync ----

    [Fact]
    public async Task LabGoldTier_asks_the_fixed_profile_api_through_the_configured_proxy_and_refuses_what_it_cannot_reach()
    {
        using var proxy = new RawHttpServer((_, _) => (200, "{\"userPlan\":\"Researcher\"}"));
        var service = new GitHubService();
        AppSettings.Instance.ProxyUrl = $"http://127.0.0.1:{proxy.Port}";
        try
        {
            // The proxy can only tunnel to the HTTPS profile API, not answer for it.
            Assert.False(await service.IsLabGoldTierAsync());
            var (connect, headers, _) = Assert.Single(proxy.Requests);
            Assert.Equal(("CONNECT api.dorvoza.com:443 HTTP/1.1", "DorvoZa/2.4.6"), (connect, headers["User-Agent"]));

            // Same instance: a changed proxy setting builds a new client; an unreachable API answers false.
            AppSettings.Instance.ProxyUrl = $"http://127.0.0.1:{Paths.FreePort()}";
            Assert.False(await service.IsLabGoldTierAsync());
            Assert.Single(proxy.Requests);
        }
        finally { AppSettings.Instance.ProxyUrl = null; }
    }

    // ---- CredentialStore / KeychainService (DPAPI is Windows-only, the keychain macOS-only) ----

    [Fact]
    public void CredentialStore_reports_no_credentials_for_a_missing_or_unreadable_file_and_clear_deletes_it()
    {
        var file = Path.Combine(_configDir, "credentials.dat");
        File.Delete(file);
        Assert.Null(global::DorvoZa.Identity.Auth.CredentialStore.Load());

        File.WriteAllText(file, "not base64 at all");
        Assert.Null(global::DorvoZa.Identity.Auth.CredentialStore.Load());
        global::DorvoZa.Identity.Auth.CredentialStore.Clear();
        Assert.False(File.Exists(file));
        global::DorvoZa.Identity.Auth.CredentialStore.Clear();
    }

    [Fact]
    public void CredentialStore_save_needs_windows_dpapi()
    {
        if (OperatingSystem.IsWindows()) return;
        Assert.Throws<PlatformNotSupportedException>(() => global::DorvoZa.Identity.Auth.CredentialStore.Save(new global::DorvoZa.Identity.Auth.StoredCredentials { AccessToken = "a" }));
        Assert.False(File.Exists(Path.Combine(_configDir, "credentials.dat")));
    }

    [Fact]
    public void Keychain_is_macos_only()
    {
        if (OperatingSystem.IsMacOS()) return;
        var keychain = new KeychainService();
        Assert.Null(keychain.Load());
        keychain.Delete();
        Assert.Throws<PlatformNotSupportedException>(() => keychain.Save(new StoredAccount()));
        Assert.Equal("'it'\\''s'", HttpiConfig.ShellQuote("it's"));
    }

    // ---- ProcessService.ExtractResource ----

    [Fact]
    public void ExtractResource_writes_the_embedded_resource_and_keeps_an_existing_file_unless_told()
    {
        var dir = Directory.CreateTempSubdirectory("dorvoza-extract").FullName;
        var output = Path.Combine(dir, "sub", "trust.json");
        var expected = File.ReadAllBytes(Path.Combine(Paths.Root, "resources", "update-trust.json"));
        var service = new ProcessService();

        service.ExtractResource("DorvoZa.Update.Trust", output);
        Assert.Equal(expected, File.ReadAllBytes(output));

        File.WriteAllText(output, "mine");
        service.ExtractResource("DorvoZa.Update.Trust", output);
        Assert.Equal("mine", File.ReadAllText(output));
        service.ExtractResource("DorvoZa.Update.Trust", output, overwrite: true);
        Assert.Equal(expected, File.ReadAllBytes(output));

        var ex = Assert.Throws<InvalidOperationException>(() => service.ExtractResource("No.Such.Resource", Path.Combine(dir, "x")));
        Assert.Contains("No.Such.Resource", ex.Message);
    }

    // ---- ChromiumAppSSOBrowser / SSOUtils ----

    [Fact]
    public async Task ChromiumAppSSOBrowser_starts_the_browser_in_app_mode_with_the_sso_profile()
    {
        // Off Windows there is no UserChoice key, so SSOUtils picks msedge.exe; a fake one on PATH records its arguments.
        Assert.Equal("msedge.exe", SSOUtils.Browser());
        var (_, argsFile, restore) = SharedSettingsCollection.FakeProgram("msedge.exe");
        using (restore)
        {
            var browser = new ChromiumAppSSOBrowser("/tmp/sso-profile", NullLogger.Instance);
            var result = await browser.InvokeAsync(new BrowserOptions("https://idp.test/authorize?x=1", "dorvoza://done"));

            Assert.Equal(BrowserResultType.Success, result.ResultType);
            Assert.Equal("dorvoza://done", result.Response);
            var profile = "prod-DorvoZa-sso-headless";
            Assert.Equal(
                ["--user-data-dir=/tmp/sso-profile", $"--profile-directory={profile}", "--no-first-run", "--no-default-browser-check", "--app=https://idp.test/authorize?x=1"],
                await SharedSettingsCollection.WaitForLines(argsFile));
        }
    }

    [Fact]
    public async Task ChromiumAppSSOBrowser_reports_an_error_when_no_browser_can_start()
    {
        var oldPath = Environment.GetEnvironmentVariable("PATH");
        Environment.SetEnvironmentVariable("PATH", Directory.CreateTempSubdirectory("dorvoza-empty").FullName);
        try
        {
            var result = await new ChromiumAppSSOBrowser("/tmp/p", NullLogger.Instance).InvokeAsync(new BrowserOptions("https://idp.test/a", "x://y"));
            Assert.Equal(BrowserResultType.UnknownError, result.ResultType);
            Assert.False(string.IsNullOrEmpty(result.Error));
        }
        finally { Environment.SetEnvironmentVariable("PATH", oldPath); }
    }

    [Fact]
    public void ClearAndCenter_strips_brackets_pads_odd_space_right_and_cuts_long_text_from_the_middle()
    {
        Assert.Equal("  " + new string('a', 20) + "   ", SSOUtils.ClearAndCenter("[" + new string('a', 20) + "]"));
        Assert.Equal("cdefghijklmnopqrstuvwxyzA", SSOUtils.ClearAndCenter("abcdefghijklmnopqrstuvwxyzABCD"));
        Assert.Equal("abc", SSOUtils.ClearAndCenter(" abc ", 3));
    }

    // ---- AuthenticationApi ----

    static LocalHttpServer IdentityServer(Func<string, (int, object?)> token, Func<int>? discoStatus = null, object? discoBody = null)
    {
        LocalHttpServer? self = null;
        self = new LocalHttpServer((ctx, body) =>
        {
            if (ctx.Request.Url!.AbsolutePath == "/disco")
                return LocalHttpServer.Reply(ctx, discoStatus?.Invoke() ?? 200, discoBody ?? new { issuer = "elsewhere", token_endpoint = self!.Url + "token" });
            var (status, json) = token(body);
            return LocalHttpServer.Reply(ctx, status, json);
        });
        AuthenticationApplication.Authority = self.Url + "disco";
        AuthenticationApplication.ClientId = "desktop";
        AuthenticationApplication.Scopes = "openid api";
        return self;
    }

    [Fact]
    public async Task Authorize_runs_the_password_grant_at_the_discovered_token_endpoint()
    {
        using var idp = IdentityServer(_ => (200, new { access_token = "at", refresh_token = "rt", expires_in = 300, token_type = "Bearer" }));
        var result = await new AuthenticationApi().Authorize(new AuthorizationRequest { Identity = { Username = "ann", Password = "pw d" } });

        Assert.Equal(new Contracts.AuthorizationResponse(true, Contracts.StatusResultCode.Success, "at", "rt", 300), result);
        var token = idp.Requests.Single(r => r.Path == "/token");
        var form = System.Web.HttpUtility.ParseQueryString(token.Body);
        Assert.Equal(("password", "ann", "pw d", "openid api"), (form["grant_type"], form["username"], form["password"], form["scope"]));
        Assert.Equal("Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("desktop:")), token.Headers["Authorization"]);
    }

    [Fact]
    public async Task AuthorizeRefresh_sends_scope_only_when_asked()
    {
        using var idp = IdentityServer(_ => (200, new { access_token = "at2", refresh_token = "rt2", expires_in = 60 }));
        var api = new AuthenticationApi();
        Assert.True((await api.AuthorizeRefresh(new AuthorizationRefreshRequest { RefreshToken = "rt" })).Success);
        Assert.True((await api.AuthorizeRefresh(new AuthorizationRefreshRequest { RefreshToken = "rt", RefreshScope = true })).Success);

        var forms = idp.Requests.Where(r => r.Path == "/token").Select(r => System.Web.HttpUtility.ParseQueryString(r.Body)).ToList();
        Assert.Equal(("refresh_token", "rt", null), (forms[0]["grant_type"], forms[0]["refresh_token"], forms[0]["scope"]));
        Assert.Equal("openid api", forms[1]["scope"]);
        // The discovery document is fetched once per instance.
        Assert.Single(idp.Requests, r => r.Path == "/disco");
    }

    [Fact]
    public async Task Authorize_rejects_bad_requests_before_any_traffic()
    {
        using var idp = IdentityServer(_ => (200, new { access_token = "at" }));
        var api = new AuthenticationApi();
        Assert.Equal(Contracts.StatusResultCode.InvalidRequest, (await api.Authorize(null!)).Status);
        Assert.Equal(Contracts.StatusResultCode.BadRequest, (await api.Authorize(new AuthorizationRequest { Identity = { Username = "ann" } })).Status);
        Assert.Equal(Contracts.StatusResultCode.BadRequest, (await api.AuthorizeRefresh(new AuthorizationRefreshRequest())).Status);
        Assert.Empty(idp.Requests);
    }

    [Fact]
    public async Task Authorize_fails_on_a_rejected_grant_and_on_discovery_errors_which_are_retried()
    {
        using (var idp = IdentityServer(_ => (400, new { error = "invalid_grant", error_description = "bad password" })))
        {
            var result = await new AuthenticationApi().Authorize(new AuthorizationRequest { Identity = { Username = "ann", Password = "x" } });
            Assert.Equal(new Contracts.AuthorizationResponse(false, Contracts.StatusResultCode.InternalError, null, null, null), result);
        }

        var status = 503;
        using (var idp = IdentityServer(_ => (200, new { access_token = "at" }), () => status))
        {
            var api = new AuthenticationApi();
            var request = new AuthorizationRequest { Identity = { Username = "ann", Password = "x" } };
            Assert.Equal(Contracts.StatusResultCode.InternalError, (await api.Authorize(request)).Status);
            status = 200;
            Assert.True((await api.Authorize(request)).Success);
            Assert.Equal(2, idp.Requests.Count(r => r.Path == "/disco"));
        }

        // A success status with an error payload is an error too.
        using (var idp = IdentityServer(_ => (200, new { access_token = "at" }), discoBody: new { error = "disco_off" }))
        {
            Assert.Equal(Contracts.StatusResultCode.InternalError,
                (await new AuthenticationApi().Authorize(new AuthorizationRequest { Identity = { Username = "a", Password = "b" } })).Status);
            Assert.DoesNotContain(idp.Requests, r => r.Path == "/token");
        }
    }

    // ---- PSK-signed VPN probe and configure dispatcher (the peer is played on 127.0.0.1 through its IPv6-mapped form) ----

    const string MappedLoopback = "::ffff:127.0.0.1";
    string PskFile => Path.Combine(_configDir, "DorvoZa.psk");

    /// <summary>The signature as the peer recomputes it: HMAC-SHA256(key, METHOD\npath\nnonce\nts\nhex(SHA-256(body))).</summary>
    static string Sign(byte[] key, string method, string path, string nonce, string ts, string body) =>
        Convert.ToBase64String(HMACSHA256.HashData(key, Encoding.UTF8.GetBytes(
            $"{method}\n{path}\n{nonce}\n{ts}\n{Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(body)))}")));

    [Fact]
    public async Task ProbeVpn_signs_the_get_with_the_authority_psk_and_reads_the_lan_report()
    {
        File.Delete(PskFile);
        using var peer = new RawHttpServer((_, _) => (200, "{\"lanIp\":\"192.168.7.20\"}"));
        ProbeServerConstants.ProbeServerPort = peer.Port;

        var result = await new VpnProbeClient().ProbeVpnAsync(MappedLoopback);

        Assert.Equal("192.168.7.20", result!.LanIp);
        var key = Convert.FromBase64String(File.ReadAllText(PskFile)); // made on first use
        Assert.Equal(32, key.Length);
        var (line, h, _) = Assert.Single(peer.Requests);
        Assert.Equal("GET /myLanIp HTTP/1.1", line);
        Assert.Equal(Sign(key, "GET", "/myLanIp", h["X-DorvoZa-Nonce"], h["X-DorvoZa-Timestamp"], ""), h["X-DorvoZa-Signature"]);
        Assert.InRange(long.Parse(h["X-DorvoZa-Timestamp"]), DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60, DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 1);
    }

    [Fact]
    public async Task ProbeVpn_gives_null_for_a_rejected_probe_or_a_dead_peer_and_goes_unsigned_without_a_usable_psk()
    {
        File.Delete(PskFile);
        using (var peer = new RawHttpServer((_, _) => (401, "{}")))
        {
            ProbeServerConstants.ProbeServerPort = peer.Port;
            Assert.Null(await new VpnProbeClient().ProbeVpnAsync(MappedLoopback));
        }
        ProbeServerConstants.ProbeServerPort = Paths.FreePort();
        Assert.Null(await new VpnProbeClient().ProbeVpnAsync(MappedLoopback));

        File.WriteAllText(PskFile, Convert.ToBase64String(new byte[5]));
        try
        {
            using var legacy = new RawHttpServer((_, _) => (200, "{\"lanIp\":\"10.0.0.9\"}"));
            ProbeServerConstants.ProbeServerPort = legacy.Port;
            Assert.Equal("10.0.0.9", (await new VpnProbeClient().ProbeVpnAsync(MappedLoopback))!.LanIp);
            Assert.False(Assert.Single(legacy.Requests).Headers.ContainsKey("X-DorvoZa-Signature"));
        }
        finally { File.Delete(PskFile); }
    }

    [Fact]
    public async Task VmDispatcher_posts_the_signed_configure_body_and_reports_any_http_answer_as_reached()
    {
        File.Delete(PskFile);
        using var vm = new RawHttpServer((_, _) => (401, "{\"error\":\"stale\"}"));
        DorvoZaVm.Port = vm.Port;

        var result = await new VmRequestDispatcher().SendConfigureRequestAsync(MappedLoopback, new ConfigureRequest());

        Assert.Equal(new VmResult(true, 401, "{\"error\":\"stale\"}", null), result);
        var key = Convert.FromBase64String(File.ReadAllText(PskFile));
        var (line, h, body) = Assert.Single(vm.Requests);
        Assert.Equal("POST /configure HTTP/1.1", line);
        Assert.Equal(JsonSerializer.Serialize(new ConfigureRequest(), ConfigureJson.Options), body);
        Assert.Equal(Sign(key, "POST", "/configure", h["X-DorvoZa-Nonce"], h["X-DorvoZa-Timestamp"], body), h["X-DorvoZa-Signature"]);
    }

    [Fact]
    public async Task VmDispatcher_does_not_reach_with_a_bad_psk_a_dead_peer_or_an_ipv4_address()
    {
        File.WriteAllText(PskFile, "%%%");
        try
        {
            var noKey = await new VmRequestDispatcher().SendConfigureRequestAsync(MappedLoopback, new ConfigureRequest());
            Assert.False(noKey.Reached);
            Assert.StartsWith("PSK unavailable:", noKey.Error);
        }
        finally { File.Delete(PskFile); }

        DorvoZaVm.Port = Paths.FreePort();
        var dead = await new VmRequestDispatcher().SendConfigureRequestAsync(MappedLoopback, new ConfigureRequest());
        Assert.Equal((false, 0), (dead.Reached, dead.Status));

        var v4 = await new VmRequestDispatcher().SendConfigureRequestAsync("127.0.0.1", new ConfigureRequest());
        Assert.Equal((false, 0), (v4.Reached, v4.Status));
        Assert.NotNull(v4.Error);
    }
}
