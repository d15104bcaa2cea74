using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading.Channels;

namespace DorvoZa.Identity.Tests;

static class Paths
{
    public static string Root { get; } = FindRoot();

    static string FindRoot()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (dir is not null && !File.Exists(Path.Combine(dir.FullName, "DorvoZa.Identity.csproj"))) dir = dir.Parent;
        return dir?.FullName ?? throw new InvalidOperationException("repository root not found");
    }

    /// <summary>The newest build of a program's dll under its project folder's bin.</summary>
    public static string Dll(string projectDir, string name) =>
        Directory.GetFiles(Path.Combine(Root, projectDir, "bin"), name, SearchOption.AllDirectories)
            .Where(f => f.Contains("net10.0")).OrderByDescending(File.GetLastWriteTimeUtc).First();

    public static int FreePort()
    {
        using var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        return ((IPEndPoint)l.LocalEndpoint).Port;
    }

    public static Process Start(string dll, string args, IDictionary<string, string> env)
    {
        var psi = new ProcessStartInfo("dotnet", $"\"{dll}\" {args}")
        {
            WorkingDirectory = Path.GetDirectoryName(dll)!,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        foreach (var (k, v) in env) psi.Environment[k] = v;
        var p = Process.Start(psi)!;
        p.OutputDataReceived += (_, _) => { };
        p.ErrorDataReceived += (_, _) => { };
        p.BeginOutputReadLine();
        p.BeginErrorReadLine();
        return p;
    }

    public static async Task WaitUntil(Func<Task<bool>> ready, Process p, string what)
    {
        for (var i = 0; i < 150; i++)
        {
            if (p.HasExited) throw new InvalidOperationException($"{what} exited with {p.ExitCode}");
            try { if (await ready()) return; } catch (HttpRequestException) { }
            await Task.Delay(200);
        }
        throw new TimeoutException($"{what} did not start");
    }
}

/// <summary>The upstream provider stand-in (stubs/OidcProvider) on a free port of 127.0.0.1; its user is a Partner (scope "roles").</summary>
public sealed class ProviderFixture : IAsyncLifetime
{
    Process? _process;
    public string Authority { get; private set; } = "";

    public async Task InitializeAsync()
    {
        Authority = $"http://127.0.0.1:{Paths.FreePort()}";
        _process = Paths.Start(Paths.Dll("stubs/OidcProvider", "OidcProvider.dll"), $"--urls {Authority}",
            new Dictionary<string, string> { ["Stub__Role"] = "Partner" });
        using var http = new HttpClient();
        await Paths.WaitUntil(async () => (await http.GetAsync($"{Authority}/.well-known/openid-configuration")).IsSuccessStatusCode, _process, "provider");
    }

    public Task DisposeAsync()
    {
        _process?.Kill(true);
        return Task.CompletedTask;
    }
}

[CollectionDefinition("broker")]
public sealed class BrokerCollection : ICollectionFixture<ProviderFixture>;

/// <summary>
/// One run of the broker (bin/…/DorvoZa.Identity.dll) with its own output folder; its system browser is
/// a script that writes the sign-in URL to a file, and <see cref="LoginAsync"/> plays the user in it.
/// </summary>
sealed class Broker : IAsyncDisposable
{
    public const string BaseUrl = "http://127.0.0.1:8081";
    public Process Process { get; }
    public string OutDir { get; }
    public HttpClient Http { get; } = new(new HttpClientHandler { AllowAutoRedirect = false }) { BaseAddress = new Uri(BaseUrl) };
    readonly string _browserFile;

    Broker(Process process, string outDir, string browserFile) => (Process, OutDir, _browserFile) = (process, outDir, browserFile);

    public static async Task<Broker> StartAsync(ProviderFixture provider, string? outDir = null, bool wait = true, string locale = "en")
    {
        outDir ??= Directory.CreateTempSubdirectory("dorvoza-broker-").FullName;
        var browserDir = Directory.CreateTempSubdirectory("dorvoza-browser-").FullName;
        var script = Path.Combine(browserDir, "xdg-open");
        File.WriteAllText(script, "#!/bin/sh\nprintf '%s' \"$1\" > \"$DORVOZA_TEST_BROWSER_FILE\"\n");
        File.SetUnixFileMode(script, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
        var browserFile = Path.Combine(browserDir, "url.txt");
        var p = Paths.Start(Paths.Dll(".", "DorvoZa.Identity.dll"), "", new Dictionary<string, string>
        {
            ["DORVOZA_IDENTITY_OUT_DIR"] = outDir,
            ["DORVOZA_IDENTITY_LOCALE"] = locale,
            ["DORVOZA_TEST_BROWSER_FILE"] = browserFile,
            ["Oidc__Authority"] = provider.Authority,
            ["Oidc__HttpsPort"] = Paths.FreePort().ToString(),
            ["PATH"] = browserDir + ":" + Environment.GetEnvironmentVariable("PATH"),
        });
        var broker = new Broker(p, outDir, browserFile);
        if (wait) await Paths.WaitUntil(async () => (await broker.Http.GetAsync("/api/status")).IsSuccessStatusCode, p, "broker");
        return broker;
    }

    public async Task<JsonElement> GetJsonAsync(string path) =>
        JsonDocument.Parse(await Http.GetStringAsync(path)).RootElement;

    public Task<HttpResponseMessage> CallbackAsync(string type) =>
        Http.PostAsync("/callback", new StringContent(JsonSerializer.Serialize(new { t = type, id = "req-1" })));

    /// <summary>POST /api/login, then open the URL the broker gave its browser and follow the provider's redirect.</summary>
    public async Task<string> LoginAsync()
    {
        var login = Http.PostAsync("/api/login", null);
        for (var i = 0; !File.Exists(_browserFile) || new FileInfo(_browserFile).Length == 0; i++)
        {
            if (i > 100 || login.IsCompleted) return await (await login).Content.ReadAsStringAsync();
            await Task.Delay(100);
        }
        using var browser = new HttpClient();
        var page = await browser.GetAsync(await File.ReadAllTextAsync(_browserFile));
        Assert.True(page.IsSuccessStatusCode);
        return await (await login).Content.ReadAsStringAsync();
    }

    public async Task<ChildListener> RegisterChildAsync()
    {
        var child = new ChildListener();
        var instanceId = (await GetJsonAsync("/api/status")).GetProperty("instanceId").GetString();
        Directory.CreateDirectory(Path.Combine(OutDir, "children"));
        File.WriteAllText(Path.Combine(OutDir, "children", "test.json"), JsonSerializer.Serialize(new
        {
            ParentInstanceId = instanceId,
            ProcessId = Environment.ProcessId,
            CallbackUrl = child.Url
        }));
        return child;
    }

    public async Task<int> WaitForExitAsync()
    {
        await Process.WaitForExitAsync(new CancellationTokenSource(TimeSpan.FromSeconds(20)).Token);
        return Process.ExitCode;
    }

    public async ValueTask DisposeAsync()
    {
        if (!Process.HasExited)
        {
            Process.Kill(true);
            await Process.WaitForExitAsync();
        }
        Http.Dispose();
    }
}

/// <summary>A child process's callback endpoint: collects the messages the broker broadcasts.</summary>
sealed class ChildListener : IDisposable
{
    readonly Channel<JsonElement> _messages = Channel.CreateUnbounded<JsonElement>();
    readonly LocalHttpServer _server;
    public string Url => _server.Url;

    public ChildListener() => _server = new LocalHttpServer(async (ctx, body) =>
        await _messages.Writer.WriteAsync(JsonDocument.Parse(body).RootElement.Clone()));

    public async Task<JsonElement> NextAsync() =>
        await _messages.Reader.ReadAsync(new CancellationTokenSource(TimeSpan.FromSeconds(10)).Token);

    public void Dispose() => _server.Dispose();
}

/// <summary>A system browser: an xdg-open first on PATH that writes the URL it is asked to open to a file.</summary>
sealed class SystemBrowserOnPath : IDisposable
{
    readonly string? _path = Environment.GetEnvironmentVariable("PATH");
    public string UrlFile { get; }

    public SystemBrowserOnPath()
    {
        var dir = Directory.CreateTempSubdirectory("dorvoza-browser-").FullName;
        UrlFile = Path.Combine(dir, "url.txt");
        var script = Path.Combine(dir, "xdg-open");
        File.WriteAllText(script, $"#!/bin/sh\nprintf '%s' \"$1\" > '{UrlFile}.tmp' && mv '{UrlFile}.tmp' '{UrlFile}'\n");
        File.SetUnixFileMode(script, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
        Environment.SetEnvironmentVariable("PATH", dir + ":" + _path);
    }

    /// <summary>The next URL the code opens; fails when <paramref name="pending"/> ends first.</summary>
    public async Task<string> NextUrlAsync(Task pending)
    {
        for (var i = 0; !File.Exists(UrlFile); i++)
        {
            if (pending.IsCompleted) await pending;
            Assert.True(i < 150, "no browser was opened");
            await Task.Delay(100);
        }
        var url = await File.ReadAllTextAsync(UrlFile);
        File.Delete(UrlFile);
        return url;
    }

    public void Dispose() => Environment.SetEnvironmentVariable("PATH", _path);
}

/// <summary>A small HTTP server on 127.0.0.1 that records each request and answers through its handler.</summary>
sealed class LocalHttpServer : IDisposable
{
    readonly HttpListener _listener = new();
    public string Url { get; }
    public List<(string Path, Dictionary<string, string> Headers, string Body)> Requests { get; } = [];

    public LocalHttpServer(Func<HttpListenerContext, string, Task> handle, bool readBody = true)
    {
        Url = $"http://127.0.0.1:{Paths.FreePort()}/";
        _listener.Prefixes.Add(Url);
        _listener.Start();
        _ = Task.Run(async () =>
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await _listener.GetContextAsync(); } catch { return; }
                var body = readBody ? await new StreamReader(ctx.Request.InputStream).ReadToEndAsync() : "";
                lock (Requests)
                    Requests.Add((ctx.Request.Url!.AbsolutePath,
                        ctx.Request.Headers.AllKeys.ToDictionary(k => k!, k => ctx.Request.Headers[k]!), body));
                try { await handle(ctx, body); }
                catch { ctx.Response.StatusCode = 500; }   // a failing handler answers 500; the server goes on
                finally { ctx.Response.Close(); }
            }
        });
    }

    public static async Task Reply(HttpListenerContext ctx, int status, object? json = null)
    {
        ctx.Response.StatusCode = status;
        if (json is not null)
        {
            ctx.Response.ContentType = "application/json";
            await ctx.Response.OutputStream.WriteAsync(JsonSerializer.SerializeToUtf8Bytes(json));
        }
    }

    public void Dispose() => _listener.Close();
}
