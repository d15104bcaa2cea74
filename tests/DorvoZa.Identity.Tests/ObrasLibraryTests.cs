using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using DorvoZa.Camera;
using DorvoZa.Classes.Repository;
using DorvoZa.Persistence;
using DorvoZa.Services;
using DorvoZa.Utils;

namespace DorvoZa.Identity.Tests;

/// <summary>
/// The obras project library over the edge functions, pointed by SUPABASE_FUNCTIONS_URL at a local
/// edge stand-in; the HTTP transport, camera snapshot, ApiQty and the small viewer utilities.
/// </summary>
[Collection("edge")]
public class ObrasLibraryTests : IDisposable
{
    sealed class State(bool configured, string? code, string? fingerprint) : ILicenseStateAccessor
    {
        public LicenseState GetState() => new(configured, code, fingerprint);
    }

    /// <summary>The edge functions, keyed by licence code, fingerprint and project name; "fail" answers a refusal.</summary>
    readonly ConcurrentDictionary<string, string> _rows = new();
    readonly LocalHttpServer _edge;
    string? _refusal;

    public ObrasLibraryTests()
    {
        _edge = new LocalHttpServer(async (ctx, body) =>
        {
            if (_refusal == "500") { ctx.Response.StatusCode = 500; return; }
            var p = JsonNode.Parse(body)!.AsObject();
            string key(string? name) => $"{p["licenseCode"]}|{p["fingerprint"]}|{name}";
            JsonObject reply = _refusal is { } why ? new() { ["ok"] = false, ["reason"] = why } : new() { ["ok"] = true };
            if (_refusal is null)
            {
                var name = (string?)p["project_name"];
                switch (ctx.Request.Url!.AbsolutePath)
                {
                    case "/trigger/obras-list":
                        reply["projects"] = new JsonArray(_rows.Keys.Where(k => k.StartsWith(key(null))).Order()
                            .Select(k => (JsonNode)new JsonObject { ["project_name"] = k[key(null).Length..] }).ToArray());
                        break;
                    case "/trigger/obras-load":
                        if (_rows.TryGetValue(key(name), out var json)) reply["project"] = new JsonObject { ["project_json"] = json };
                        else reply = new() { ["ok"] = false, ["reason"] = "NOT_FOUND" };
                        break;
                    case "/trigger/obras-upsert": _rows[key(name)] = (string)p["project_json"]!; break;
                    case "/trigger/obras-delete": _rows.TryRemove(key(name), out _); break;
                    default: ctx.Response.StatusCode = 404; return;
                }
            }
            await LocalHttpServer.Reply(ctx, 200, reply);
        });
        Environment.SetEnvironmentVariable("SUPABASE_FUNCTIONS_URL", _edge.Url);
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("SUPABASE_FUNCTIONS_URL", null);
        Environment.SetEnvironmentVariable("SUPABASE_SERVICE_KEY", null);
        _edge.Dispose();
    }

    static readonly CancellationToken None = CancellationToken.None;

    static async Task Write(HttpListenerResponse response, string contentType, byte[] body, int status = 200)
    {
        response.StatusCode = status;
        response.ContentType = contentType;
        await response.OutputStream.WriteAsync(body);
    }

    // ---- jobs ----

    [Fact]
    public async Task Obras_projects_are_saved_listed_loaded_and_deleted_through_the_edge()
    {
        var repo = new SupabaseObrasProjectRepository(new State(true, "LIC-1", "fp-1"));
        var locator = await repo.SaveAsync("bridge", """{"spans":3}""", None);
        await repo.SaveAsync("tower", """{"floors":9}""", None);

        Assert.Equal("supabase://license_obras/LIC-1/bridge", locator);
        Assert.Equal(["bridge", "tower"], await repo.ListProjectsAsync(None));
        Assert.Equal("""{"spans":3}""", await repo.LoadAsync("bridge", None));
        // Another licence sees none of them.
        Assert.Empty(await new SupabaseObrasProjectRepository(new State(true, "LIC-2", "fp-1")).ListProjectsAsync(None));

        await repo.DeleteAsync("bridge", None);
        Assert.Equal(["tower"], await repo.ListProjectsAsync(None));
        Assert.Null(await repo.LoadAsync("bridge", None));
    }

    [Fact]
    public async Task Transport_keeps_or_follows_redirects_and_sends_the_body_under_its_content_type()
    {
        using var site = new LocalHttpServer(async (ctx, body) =>
        {
            if (ctx.Request.Url!.AbsolutePath == "/old") { ctx.Response.StatusCode = 302; ctx.Response.RedirectLocation = "/new"; return; }
            await Write(ctx.Response, "text/plain", Encoding.UTF8.GetBytes($"{ctx.Request.ContentType}|{body}"));
        });
        var transport = new SystemIdentityTransport();

        var kept = await transport.SendAsync(new IdentityTransportRequest("GET", site.Url + "old") { FollowRedirects = false }, None);
        var followed = await transport.SendAsync(new IdentityTransportRequest("GET", site.Url + "old"), None);
        var post = new IdentityTransportRequest("POST", site.Url + "echo") { Body = "a=1" };
        post.Headers["Content-Type"] = "application/x-www-form-urlencoded";
        post.Headers["Content-Language"] = "pt";
        post.Headers["X-Trace"] = "t-1";
        var posted = await transport.SendAsync(post, None);

        Assert.Equal(HttpStatusCode.Found, kept.StatusCode);
        Assert.Equal("/new", kept.Headers["Location"].Single());
        Assert.Equal(HttpStatusCode.OK, followed.StatusCode);
        Assert.EndsWith("/new", followed.FinalUrl);
        Assert.Equal("application/x-www-form-urlencoded; charset=utf-8|a=1", posted.Content);
        var sent = site.Requests.Last();
        Assert.Equal("t-1", sent.Headers["X-Trace"]);
        Assert.False(sent.Headers.ContainsKey("Content-Language"));   // a content header without content is dropped
        var json = new IdentityTransportRequest("POST", site.Url + "echo") { Body = "{}" };
        json.Headers["Content-Type"] = "application/json; charset=utf-8";
        Assert.Equal("application/json; charset=utf-8|{}", (await transport.SendAsync(json, None)).Content);
    }

    [Fact]
    public async Task Camera_snapshot_saves_a_jpeg_or_the_first_frame_of_an_mjpeg_body()
    {
        byte[] jpeg = [0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3, 0xFF, 0xD9];
        using var camera = new LocalHttpServer((ctx, _) => ctx.Request.Url!.AbsolutePath switch
        {
            "/snap.jpg" => Write(ctx.Response, "image/jpeg", jpeg),
            "/mjpeg" => Write(ctx.Response, "multipart/x-mixed-replace; boundary=f",
                [.. "--f\r\nContent-Type: image/jpeg\r\n\r\n"u8.ToArray(), .. jpeg, .. "\r\n--f\r\n"u8.ToArray(), .. jpeg]),
            "/text" => Write(ctx.Response, "text/plain", "no picture"u8.ToArray()),
            _ => Write(ctx.Response, "text/plain", [], 404),
        });
        var dir = Directory.CreateTempSubdirectory("dorvoza-camera-").FullName;

        var snap = await CameraCaptureService.CaptureFromUriAsync(new Uri(camera.Url + "snap.jpg"), Path.Combine(dir, "a.jpg"), null, null, None);
        var frame = await CameraCaptureService.CaptureFromUriAsync(new Uri(camera.Url + "mjpeg"), Path.Combine(dir, "b.jpg"), null, null, None);

        Assert.Equal(new CameraCaptureResult(true, "ok", Path.Combine(dir, "a.jpg")), snap);
        Assert.Equal(jpeg, File.ReadAllBytes(snap.path!));
        Assert.True(frame.success);
        Assert.Equal(jpeg, File.ReadAllBytes(frame.path!));
        Assert.Equal("no_jpeg_frame", (await CameraCaptureService.CaptureFromUriAsync(new Uri(camera.Url + "text"), Path.Combine(dir, "c.jpg"), null, null, None)).reason);
        Assert.Equal("http_404", (await CameraCaptureService.CaptureFromUriAsync(new Uri(camera.Url + "gone"), Path.Combine(dir, "d.jpg"), null, null, None)).reason);
        Assert.Equal("invalid_output_path", (await CameraCaptureService.CaptureFromUriAsync(new Uri(camera.Url + "snap.jpg"), " ", null, null, None)).reason);

        // An RTSP camera answers DESCRIBE, SETUP and PLAY, then streams frames until the viewer hangs up.
        using var rtsp = new TcpListener(IPAddress.Loopback, 0);
        rtsp.Start();
        var serving = Task.Run(async () =>
        {
            using var viewer = await rtsp.AcceptTcpClientAsync();
            var s = viewer.GetStream();
            var lines = new StreamReader(s, Encoding.ASCII);
            for (var cseq = 1; cseq <= 3; cseq++)
            {
                while (await lines.ReadLineAsync() is { Length: > 0 }) { }
                await s.WriteAsync(Encoding.ASCII.GetBytes($"RTSP/1.0 200 OK\r\nCSeq: {cseq}\r\nSession: 7\r\n\r\n"));
            }
            try { while (true) { await s.WriteAsync(jpeg); await Task.Delay(10); } }
            catch (IOException) { }
        });
        using var limit = new CancellationTokenSource(TimeSpan.FromSeconds(10));
        var streamed = await CameraCaptureService.CaptureFromUriAsync(new Uri($"rtsp://127.0.0.1:{((IPEndPoint)rtsp.LocalEndpoint).Port}/cam"), Path.Combine(dir, "e.jpg"), null, null, limit.Token);
        Assert.Equal(new CameraCaptureResult(true, "ok", Path.Combine(dir, "e.jpg")), streamed);
        Assert.Equal(jpeg, File.ReadAllBytes(streamed.path!));
        await serving;
    }

    [Fact]
    public async Task ApiQty_reads_the_count_of_a_table()
    {
        using var api = new LocalHttpServer((ctx, _) => LocalHttpServer.Reply(ctx, 200, ctx.Request.Url!.AbsolutePath == "/api/Qty/obras" ? 42 : "many"));
        using var http = new HttpClient();

        Assert.Equal(42, await new ApiQty(http, api.Url.TrimEnd('/')).QtyTable("obras"));
        await Assert.ThrowsAsync<JsonException>(() => new ApiQty(http, api.Url.TrimEnd('/')).QtyTable("other"));
    }

    [Fact]
    public void Viewer_utilities_give_the_display_version_sanitised_tokens_and_a_stable_fingerprint_key()
    {
        Assert.Equal("4.0.0", HelpCenter.VersionOrFallback);
        Assert.Equal("Obra_n_1-a.b", ChassisPack.SanitizeToken(" Obra n/1-a.b ", "x"));
        Assert.Equal("fallback", ChassisPack.SanitizeToken("  ", "fallback"));
        Assert.Equal("ção", ChassisPack.SanitizeToken("çãoabc", "x", 3));
        var key = LicenseStateCache.FingerprintCacheKey();
        Assert.NotEqual("", key);
        Assert.Equal(key, LicenseStateCache.FingerprintCacheKey());
    }

    // ---- rules the obras calls rest on ----

    [Fact]
    public async Task A_licence_state_without_supabase_code_or_fingerprint_is_refused_before_any_call()
    {
        foreach (var state in new[] { new State(false, "LIC-1", "fp"), new State(true, " ", "fp"), new State(true, "LIC-1", null) })
        {
            var repo = new SupabaseObrasProjectRepository(state);
            await Assert.ThrowsAsync<InvalidOperationException>(() => repo.ListProjectsAsync(None));
            await Assert.ThrowsAsync<InvalidOperationException>(() => repo.LoadAsync("p", None));
            await Assert.ThrowsAsync<InvalidOperationException>(() => repo.SaveAsync("p", "{}", None));
            await Assert.ThrowsAsync<InvalidOperationException>(() => repo.DeleteAsync("p", None));
        }
        Assert.Empty(_edge.Requests);
        var any = new SupabaseObrasProjectRepository(new State(true, "LIC-1", "fp"));
        Assert.Throws<NotSupportedException>(() => any.ExportToFile("p", "out.json"));
        Assert.Throws<NotSupportedException>(() => any.ImportFromFile("in.json"));
    }

    [Fact]
    public async Task Edge_refusals_become_prefixed_errors_on_writes_and_empty_results_on_reads()
    {
        var repo = new SupabaseObrasProjectRepository(new State(true, "LIC-1", "fp-1"));
        _refusal = "QUOTA";
        Assert.Equal("OBRAS_UPSERT_FAILED: QUOTA", (await Assert.ThrowsAsync<InvalidOperationException>(() => repo.SaveAsync("p", "{}", None))).Message);
        Assert.Equal("OBRAS_DELETE_FAILED: QUOTA", (await Assert.ThrowsAsync<InvalidOperationException>(() => repo.DeleteAsync("p", None))).Message);
        _refusal = "500";
        Assert.Empty(await repo.ListProjectsAsync(None));
        Assert.Null(await repo.LoadAsync("p", None));
        Assert.Equal("OBRAS_UPSERT_FAILED: HTTP_500", (await Assert.ThrowsAsync<InvalidOperationException>(() => repo.SaveAsync("p", "{}", None))).Message);
    }

    [Fact]
    public async Task Edge_calls_carry_the_keys_and_need_a_functions_url()
    {
        Environment.SetEnvironmentVariable("SUPABASE_SERVICE_KEY", "svc-key");
        await EdgeClient.PostAsync("obras-list", new() { ["licenseCode"] = "LIC-1", ["fingerprint"] = null }, None);
        var sent = _edge.Requests.Single();
        Assert.Equal("svc-key", sent.Headers["x-sysafen-service-key"]);
        Assert.Contains("\"fingerprint\":null", sent.Body);   // null values are still sent

        Assert.Equal(_edge.Url + "authorize", EdgeClient.FunctionUrlFor(" Authorize "));
        Assert.Equal(_edge.Url + "trigger/trigger-sync-now", EdgeClient.FunctionUrlFor("trigger_sync_now"));
        Assert.Equal(_edge.Url + "rest/v1/x", EdgeClient.FunctionUrlFor("/rest/v1/x"));
        Environment.SetEnvironmentVariable("SUPABASE_FUNCTIONS_URL", " ");
        var reply = await EdgeClient.PostAsync("obras-list", new(), None);
        Assert.False(EdgeClient.IsOk(reply));
        Assert.Equal("FUNCTION_URL_NOT_CONFIGURED", EdgeClient.Reason(reply));
    }
}
