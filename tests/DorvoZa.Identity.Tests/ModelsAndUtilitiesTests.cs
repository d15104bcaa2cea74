using System.Security.Claims;
using System.Text.Json;
using System.Text.Json.Nodes;
using BigQueue.Typed;
using DorvoZa.Core.Feedback;
using DorvoZa.Identity.Contracts;
using DorvoZa.Identity.Domain.ValueObjects;
using DorvoZa.Identity.ESI.JWT;
using DorvoZa.Identity.Exceptions;
using DorvoZa.Identity.Extensions;
using DorvoZa.Identity.Identity;
using DorvoZa.Identity.Infastructure.Auth;
using DorvoZa.Identity.Models;
using DorvoZa.Identity.Models.LibraryDatabase;
using DorvoZa.Identity.Shell;
using DorvoZa.Identity.Utils;
using Duende.IdentityModel.OidcClient.Browser;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.Identity.Tests;

/// <summary>Project API client, RSWG key calls, EVE claims, Trust Edge editor, sibling processes, passwords, persistent queue, small utilities.</summary>
[Collection("shared-settings")]
public class ModelsAndUtilitiesTests
{
    readonly string _configDir = SharedSettingsCollection.ConfigDir;

    // ---- IdentityUtils (project API) ----

    [Fact]
    public async Task ResolveProgram_sends_the_request_as_json_and_maps_LOCAL_to_the_public_domain()
    {
        using var api = new LocalHttpServer((ctx, _) => LocalHttpServer.Reply(ctx, 200, new { }));
        Assert.NotNull(await IdentityUtils.GetResolveProgramAsync("LOCAL", "learn", "school-a", api.Url.TrimEnd('/')));

        var (path, headers, body) = Assert.Single(api.Requests);
        Assert.Equal("/Project/resolve-program", path);
        Assert.Equal("application/json", headers["Accept"]);
        Assert.Equal(new ResolveProgramRequest("dorvoza.com", "learn", "school-a"), JsonSerializer.Deserialize<ResolveProgramRequest>(body, JsonSerializerOptions.Web));
    }

    [Fact]
    public async Task ProjectList_reads_the_projects_and_fails_on_an_error_status()
    {
        using var api = new LocalHttpServer((ctx, _) => ctx.Request.Url!.AbsolutePath == "/Project"
            ? LocalHttpServer.Reply(ctx, 200, new[] { new { name = "A", description = "d", slug = "a", logoUrl = "https://l/a.png", demoMode = true } })
            : LocalHttpServer.Reply(ctx, 404));
        var projects = await IdentityUtils.GetProjectListAsync(api.Url.TrimEnd('/'));

        var p = Assert.Single(projects!);
        Assert.Equal(("A", "a", "https://l/a.png"), (p.Name, p.Slug, p.LogoUrl));
        Assert.Null(p.DemoMode); // [JsonIgnore]

        await Assert.ThrowsAsync<HttpRequestException>(() => IdentityUtils.GetResolveProgramAsync("x.test", "p", "s", api.Url.TrimEnd('/')));
    }

    // ---- RSWGHelper ----

    [Fact]
    public async Task RswgKeys_are_deleted_and_queried_with_the_bearer_token()
    {
        using var api = new LocalHttpServer((ctx, _) => LocalHttpServer.Reply(ctx, 200, new { key = "k1", state = "ok" }));
        RSWGHelper.ApiBase = api.Url + "api/v1/rswgkeys";
        DorvoZa.Identity.Models.Settings.Default.AccessToken = "sk-1";
        try
        {
            Assert.True(await RSWGHelper.DeleteKeyAsync());
            using var doc = await RSWGHelper.QueryKeyAsync("{\"id\":1}", "https://keys.test");
            Assert.Equal("k1", doc!.RootElement.GetProperty("key").GetString());
        }
        finally { DorvoZa.Identity.Models.Settings.Default.AccessToken = null; }

        var del = System.Web.HttpUtility.ParseQueryString(api.Requests[0].Body);
        Assert.Equal("/api/v1/rswgkeys/delkey", api.Requests[0].Path);
        Assert.Equal("Bearer sk-1", api.Requests[0].Headers["Authorization"]);
        Assert.Equal(("KEY", "4", "0"), (del["KeyType"], del["keyOrRecVal"], del["GenerationSource"]));
        var query = System.Web.HttpUtility.ParseQueryString(api.Requests[1].Body);
        Assert.Equal(("/api/v1/rswgkeys/gk510", "{\"id\":1}", "https://keys.test"), (api.Requests[1].Path, query["keyLog"], query["keyServerUrl"]));
    }

    [Fact]
    public async Task RswgKeys_need_a_token_and_a_success_status()
    {
        using var api = new LocalHttpServer((ctx, _) => LocalHttpServer.Reply(ctx, 403));
        RSWGHelper.ApiBase = api.Url + "api/v1/rswgkeys";
        DorvoZa.Identity.Models.Settings.Default.AccessToken = null;
        Assert.False(await RSWGHelper.DeleteKeyAsync());
        Assert.Null(await RSWGHelper.QueryKeyAsync("{}", "https://keys.test"));
        Assert.Empty(api.Requests);

        DorvoZa.Identity.Models.Settings.Default.AccessToken = "sk-2";
        try
        {
            Assert.False(await RSWGHelper.DeleteKeyAsync());
            Assert.Null(await RSWGHelper.QueryKeyAsync("{}", "https://keys.test"));
        }
        finally { DorvoZa.Identity.Models.Settings.Default.AccessToken = null; }
    }

    // ---- ClaimsExtract (EVE SSO) ----

    [Fact]
    public void ClaimsExtract_reads_the_character_from_the_subject_name_owner_and_audience()
    {
        var principal = new ClaimsPrincipal(new ClaimsIdentity([
            new Claim("sub", "CHARACTER:EVE:90000001"), new Claim("name", "Ann Pilot"),
            new Claim("owner", "hash-1"), new Claim("aud", "client-7")]));

        var info = ClaimsExtract.Create(principal);

        Assert.Equal(("90000001", "CHARACTER:EVE:90000001", "Ann Pilot", "hash-1", "client-7"), (info.CharacterKey, info.GUID, info.Name, info.Owner, info.ClientID));
        Assert.Equal(90000001L, ClaimsExtract.GetCharacterIDFromKey(info));
        ClaimsExtract.ToOwner(info, "hash-2");
        Assert.Equal("hash-2", info.Owner);
    }

    [Fact]
    public void ClaimsExtract_falls_back_to_NameIdentifier_and_rejects_undecodable_keys()
    {
        var mapped = ClaimsExtract.Create(new ClaimsPrincipal(new ClaimsIdentity([new Claim(ClaimTypes.NameIdentifier, "a:b:c:d")])));
        Assert.Equal(("c", "a:b:c"), (mapped.CharacterKey, mapped.GUID));
        Assert.Throws<JWTDecodeException>(() => ClaimsExtract.GetCharacterIDFromKey(mapped));
        Assert.Throws<JWTDecodeException>(() => ClaimsExtract.GetCharacterIDFromKey(ClaimsExtract.Create(new ClaimsPrincipal(new ClaimsIdentity()))));
        Assert.Throws<IndexOutOfRangeException>(() => ClaimsExtract.Create(new ClaimsPrincipal(new ClaimsIdentity([new Claim("sub", "a:b")]))));
    }

    // ---- AccessManager (Trust Edge JSON) ----

    static string TrustFile(params object[] objects)
    {
        var path = Path.Combine(Directory.CreateTempSubdirectory("dorvoza-trust").FullName, "trust-edge.json");
        File.WriteAllText(path, JsonSerializer.Serialize(new { managed_objects = objects, version = 2 }));
        return path;
    }

    static JsonArray Objects(string path) => JsonNode.Parse(File.ReadAllText(path))!["managed_objects"]!.AsArray();

    [Fact]
    public async Task HandleUpdateRequest_allows_free_targets_and_asks_for_confirmed_ones()
    {
        var path = TrustFile(
            new { name = "Free", type = "Application" },
            new { name = "Strong", type = "Application", trust_level = "StrongConfirmation", hash = "old-h" },
            new { name = "Basic", type = "Application", trust_level = "BasicConfirmation", hash = "b-h" },
            new { name = "Odd", type = "Application", trust_level = "Maximum" });

        Assert.Equal((true, (TrustUpdateConfirmation?)null), await AccessManager.HandleUpdateRequestAsync(path, "me", "Free", "h1"));

        var (allow, strong) = await AccessManager.HandleUpdateRequestAsync(path, "me", "Strong", "new-h");
        Assert.False(allow);
        Assert.Equal((TrustLevel.StrongConfirmation, "old-h", "new-h"), (strong!.TrustLevel, strong.PreviousHash, strong.NewHash));
        Assert.Contains("Previous hash: old-h", strong.Message);

        var (allowBasic, basic) = await AccessManager.HandleUpdateRequestAsync(path, "me", "Basic", "n");
        Assert.False(allowBasic);
        Assert.DoesNotContain("Previous hash", basic!.Message);

        foreach (var target in new[] { "Unknown", "Odd" })
        {
            var (a, c) = await AccessManager.HandleUpdateRequestAsync(path, "me", target, "n");
            Assert.False(a);
            Assert.Equal((TrustLevel.Free, (string?)null), (c!.TrustLevel, c.PreviousHash));
        }
    }

    [Fact]
    public async Task Trust_editors_add_register_once_set_trust_and_remove()
    {
        var path = TrustFile(new { name = "A", type = "Application", has_binary = true, hash = "h" });

        await AccessManager.EnsureAppRegisteredAsync(path, "A");
        await AccessManager.EnsureAppRegisteredAsync(path, "B");
        await AccessManager.EnsureAppRegisteredAsync(path, "B");
        Assert.Equal(["A", "B"], Objects(path).Select(o => (string)o!["name"]!));
        Assert.Null(JsonNode.Parse(File.ReadAllText(path))!["version"]); // only managed_objects is written back

        await AccessManager.AddAppAsync(path, "B");
        Assert.Equal(3, Objects(path).Count);

        await AccessManager.SetTrustAsync(path, "A", TrustLevel.BasicConfirmation);
        var a = Objects(path)[0]!;
        Assert.Equal(("BasicConfirmation", null), ((string?)a["trust_level"], a["hash"]));
        Assert.False((await AccessManager.HandleUpdateRequestAsync(path, "me", "A", "n")).allow);

        await AccessManager.RemoveAppAsync(path, "B");
        Assert.Equal(["A"], Objects(path).Select(o => (string)o!["name"]!));
    }

    // ---- ProcessManager (sibling processes) ----

    sealed class Feedback : IFeedbackContext
    {
        public List<(string Title, string Message, FeedbackSeverity Severity)> Shown { get; } = [];
        public void Show(string title, string message, FeedbackSeverity severity) => Shown.Add((title, message, severity));
    }

    [Fact]
    public async Task LaunchApp_starts_the_sibling_with_its_context_file_and_shutdown_kills_it()
    {
        var dir = Directory.CreateTempSubdirectory("dorvoza-apps").FullName;
        var outFile = Path.Combine(dir, "seen.txt");
        var exe = Path.Combine(dir, "sibling");
        File.WriteAllText(exe, $"#!/bin/sh\nprintf '%s|%s|%s|%s\\n' \"$DORVOZA_SHELL_CONTEXT_FILE\" \"$1\" \"$2\" \"$$\" > '{outFile}'\nexec sleep 30\n");
        File.SetUnixFileMode(exe, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
        var feedback = new Feedback();
        var manager = new ProcessManager(feedback, () => false);

        manager.LaunchApp(dir, "sibling", "Sibling", "tab two");
        var seen = await SharedSettingsCollection.WaitForLines(outFile);
        var fields = Assert.Single(seen).Split('|');
        Assert.Equal([Path.Combine(dir, "shell-context.json"), "--dorvoza-tab", "tab two"], fields[..3]);
        var sleeper = System.Diagnostics.Process.GetProcessById(int.Parse(fields[3]));

        await manager.ShutdownManagedProcessesAsync();
        Assert.True(sleeper.WaitForExit(5000));
        Assert.Empty(feedback.Shown);
        Assert.Contains("Successfully started Sibling", File.ReadAllText(Path.Combine(_configDir, "boot.log")));
    }

    [Fact]
    public void LaunchApp_shows_an_error_for_a_missing_program_except_during_shutdown()
    {
        var feedback = new Feedback();
        new ProcessManager(feedback, () => false).LaunchApp(Path.GetTempPath(), "no-such-app", "Tuner");
        Assert.Equal(("Tuner Not Found", "Could not find the Tuner executable.", FeedbackSeverity.Error), Assert.Single(feedback.Shown));

        var quiet = new Feedback();
        new ProcessManager(quiet, () => true).LaunchApp(Path.GetTempPath(), "no-such-app", "Tuner");
        Assert.Empty(quiet.Shown);
        Assert.Contains("Suppressed error dialog during shutdown: Tuner Not Found", File.ReadAllText(Path.Combine(_configDir, "boot.log")));
    }

    // ---- PasswordGenerator ----

    [Fact]
    public void PasswordGenerator_draws_from_the_enabled_classes_only()
    {
        Assert.Equal(16, PasswordGenerator.Generate().Length);
        Assert.Equal("", PasswordGenerator.Generate(0));
        try
        {
            PasswordGenerator.ContainingWrapper.IncludeSymbols = false;
            PasswordGenerator.ContainingWrapper.IncludeUppercase = false;
            Assert.All(PasswordGenerator.Generate(200), c => Assert.True(char.IsLower(c) || char.IsDigit(c)));
            PasswordGenerator.ContainingWrapper.IncludeLowercase = false;
            PasswordGenerator.ContainingWrapper.IncludeDigits = false;
            Assert.Throws<InvalidOperationException>(() => PasswordGenerator.Generate(4));
        }
        finally
        {
            PasswordGenerator.ContainingWrapper.IncludeSymbols = PasswordGenerator.ContainingWrapper.IncludeUppercase =
                PasswordGenerator.ContainingWrapper.IncludeLowercase = PasswordGenerator.ContainingWrapper.IncludeDigits = true;
        }
    }

    // ---- BigQueueWrapper over the persistent queue ----

    public sealed record Job(string Name, int Tries);

    [Fact]
    public void BigQueueWrapper_stores_items_as_json_and_returns_null_when_cancelled()
    {
        var queue = new BigQueue<string>(Directory.CreateTempSubdirectory("dorvoza-queue").FullName);
        var wrapper = new BigQueueWrapper<Job>(queue);
        wrapper.Enqueue(new Job("first", 1));
        queue.TryPeek(out var json);
        Assert.Equal("""{"Name":"first","Tries":1}""", json);
        Assert.Equal(new Job("first", 1), wrapper.Dequeue(CancellationToken.None));

        using var cts = new CancellationTokenSource(100);
        Assert.Null(wrapper.Dequeue(cts.Token));
    }

    // ---- small utilities ----

    [Fact]
    public void Value_objects_enforce_their_rules()
    {
        Assert.Equal("a@b.c", new Email(" a@b.c ").Value);
        Assert.Throws<ArgumentException>(() => new Email("no-at.example"));
        Assert.Throws<ArgumentException>(() => new Username("ab"));
        Assert.Equal("ab", new Username(" ab ").Value);
        Assert.Throws<ArgumentException>(() => new Password("1234567"));
        Assert.Throws<ArgumentException>(() => new UserId(Guid.Empty));
        Assert.Throws<ArgumentException>(() => new ExternalId(" "));
        Assert.NotEqual(new IdentityProvider("Abc"), new IdentityProvider("abc"));
    }

    [Fact]
    public void Number_extraction_guid_parsing_and_pkce_challenge()
    {
        Assert.Equal("1.5", "Wert: 1,5 kg".CheckInputRegex());
        Assert.Equal("-.5", "x -.5".CheckInputRegex());
        Assert.Equal("", "none".CheckInputRegex());
        Assert.Null(GuidParser.TryParse("nope"));
        Assert.Equal(Guid.Parse("6f9619ff-8b86-d011-b42d-00c04fc964ff"), GuidParser.TryParse("6F9619FF-8B86-D011-B42D-00C04FC964FF"));
        // RFC 7636 appendix B.
        Assert.Equal("E9Melhoa2OwvFrEMTJguCHaoeK1t8URWbuGJSstw-cM",
            DorvoZa.Identity.AuthenticationHelpers.PKCE.CreateCodeChallenge("dBjftJeZ4CVP-mB92K27uhbUJU1p1r_wW1gFWFOEjXk"));
    }

    [Fact]
    public void Cached_principal_is_read_from_the_jwt_once_per_id()
    {
        static string Jwt(string name) => new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor { Claims = new Dictionary<string, object> { ["name"] = name } });
        var cache = new CachedClaimsPrincipalAccessor();
        var id = Guid.NewGuid();

        Assert.Equal("ann", cache.GetClaimsPrincipal(id, Jwt("ann")).FindFirst("name")!.Value);
        Assert.Equal("ann", cache.GetClaimsPrincipal(id, Jwt("bob")).FindFirst("name")!.Value);
        cache.ClearCache();
        Assert.Equal("bob", cache.GetClaimsPrincipal(id, Jwt("bob")).FindFirst("name")!.Value);
    }

    [Fact]
    public async Task MsalHttpClientAdapter_posts_the_form_with_the_given_headers()
    {
        using var api = new LocalHttpServer((ctx, _) => LocalHttpServer.Reply(ctx, 200, new { ok = true }));
        var adapter = new MsalHttpClientAdapter(new HttpClient());

        using var response = await adapter.SendPostAsync(new Uri(api.Url + "token"),
            new Dictionary<string, string> { ["grant_type"] = "client_credentials" }, new Dictionary<string, string> { ["x-client-SKU"] = "msal" }, default);
        Assert.True(response.IsSuccessStatusCode);
        using var _ = await adapter.SendPostAsync(new Uri(api.Url + "token"), new Dictionary<string, string>(), null!, default);

        var (path, headers, body) = api.Requests[0];
        Assert.Equal(("/token", "grant_type=client_credentials", "msal"), (path, body, headers["x-client-SKU"]));
        Assert.StartsWith("application/x-www-form-urlencoded", headers["Content-Type"]);
        Assert.Equal(2, api.Requests.Count);
    }

    [Fact]
    public async Task Internal_system_browser_hands_the_url_to_the_desktop_opener_and_reports_user_cancel()
    {
        var (_, argsFile, restore) = SharedSettingsCollection.FakeProgram("xdg-open");
        using (restore)
        {
            var result = await new DorvoZa.Identity.Browser.SystemBrowser().InvokeAsync(new BrowserOptions("https://idp.test/authorize?a=1", "x://cb"));
            Assert.Equal(BrowserResultType.UserCancel, result.ResultType);
            Assert.Equal(["https://idp.test/authorize?a=1"], await SharedSettingsCollection.WaitForLines(argsFile));
        }
    }
}
