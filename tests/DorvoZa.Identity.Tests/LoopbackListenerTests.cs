using System.IO.Pipes;
using System.Net;
using System.Text;
using System.Text.Json;
using Duende.IdentityModel.OidcClient.Browser;
using DorvoZa.Util;
using Microsoft.AspNetCore.Http;

namespace DorvoZa.Identity.Tests;

/// <summary>The loopback listeners and local callback hosts, each on 127.0.0.1.</summary>
public class LoopbackListenerTests
{
    static readonly HttpClient Browser = new(new HttpClientHandler { AllowAutoRedirect = false });

    /// <summary>Sends the request until the listener that is starting up answers it.</summary>
    static async Task<HttpResponseMessage> SendWhenUpAsync(Func<HttpRequestMessage> request)
    {
        for (var i = 0; ; i++)
        {
            try { return await Browser.SendAsync(request()); }
            catch (HttpRequestException) when (i < 100) { await Task.Delay(100); }
        }
    }

    static Task<HttpResponseMessage> GetWhenUpAsync(string url) => SendWhenUpAsync(() => new HttpRequestMessage(HttpMethod.Get, url));

    // ---- LoopbackHttpListener ----

    [Fact]
    public async Task Loopback_listener_returns_the_callback_url_and_answers_other_paths_with_404()
    {
        var port = Paths.FreePort();
        using var listener = new LoopbackHttpListener(new Uri($"http://127.0.0.1:{port}/callback"));
        var wait = listener.WaitForRedirectAsync();

        var other = await Browser.GetAsync($"http://127.0.0.1:{port}/favicon.ico");
        Assert.Equal(HttpStatusCode.NotFound, other.StatusCode);
        Assert.False(wait.IsCompleted);

        var page = await Browser.GetAsync($"http://127.0.0.1:{port}/callback?code=abc&state=xyz");
        Assert.Equal(HttpStatusCode.OK, page.StatusCode);
        Assert.Contains("You can close this window", await page.Content.ReadAsStringAsync());
        Assert.Equal("?code=abc&state=xyz", (await wait.WaitAsync(TimeSpan.FromSeconds(10))).Query);
    }

    [Fact]
    public async Task Loopback_listener_refuses_https_and_ends_the_wait_on_cancel()
    {
        Assert.Throws<ArgumentException>(() => new LoopbackHttpListener(new Uri($"https://127.0.0.1:{Paths.FreePort()}/cb")));

        using var listener = new LoopbackHttpListener(new Uri($"http://127.0.0.1:{Paths.FreePort()}/cb"));
        using var cancel = new CancellationTokenSource(TimeSpan.FromMilliseconds(200));
        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => listener.WaitForRedirectAsync(cancel.Token));
    }

    // ---- NetworkBrowser ----

    [Fact]
    public async Task Network_browser_hands_back_the_redirect_it_receives()
    {
        // No desktop here: a system browser that opens nothing; the test plays the browser's redirect.
        var bin = Directory.CreateTempSubdirectory("dorvoza-nobrowser-").FullName;
        File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\nexit 0\n");
        File.SetUnixFileMode(Path.Combine(bin, "xdg-open"), UnixFileMode.UserRead | UnixFileMode.UserExecute);
        var path = Environment.GetEnvironmentVariable("PATH");
        Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
        try
        {
            var port = Paths.FreePort();
            var url = $"http://127.0.0.1:{port}/?code=abc&state=s1";
            var invoke = new NetworkBrowser(port).InvokeAsync(new BrowserOptions(url, url));

            var page = await GetWhenUpAsync(url);
            var result = await invoke.WaitAsync(TimeSpan.FromSeconds(10));

            Assert.Contains("return to the application", await page.Content.ReadAsStringAsync());
            Assert.Equal(BrowserResultType.Success, result.ResultType);
            Assert.Equal(url, result.Response);
        }
        finally
        {
            Environment.SetEnvironmentVariable("PATH", path);
        }
    }

    // ---- Redirect ----

    [Fact]
    public async Task Redirect_raises_the_code_event_for_a_fragment_and_the_capture_event_otherwise()
    {
        var port = Paths.FreePort();
        var redirect = new Redirect($"http://127.0.0.1:{port}");
        var code = new TaskCompletionSource<RedirectListenerEventArgs>();
        var captured = new TaskCompletionSource<RedirectListenerEventArgs>();
        redirect.EncounteredAuthorizationCode += (_, e) => code.TrySetResult(e);
        redirect.RequestCaptured += (_, e) => captured.TrySetResult(e);
        redirect.ListenerReceiveTask.Start();

        var answer = await GetWhenUpAsync($"http://127.0.0.1:{port}/login?fragment=the-code");
        Assert.Equal(HttpStatusCode.Redirect, answer.StatusCode);
        Assert.Equal("/success", answer.Headers.Location!.OriginalString);
        Assert.Equal("the-code", (await code.Task.WaitAsync(TimeSpan.FromSeconds(10))).AuthorizationCode);

        await Browser.GetAsync($"http://127.0.0.1:{port}/other?x=1");
        var other = await captured.Task.WaitAsync(TimeSpan.FromSeconds(10));
        Assert.Null(other.AuthorizationCode);
        Assert.Equal($"http://127.0.0.1:{port}/other?x=1", other.URL);
    }

    // ---- LoginExecutor ----

    [Fact]
    public async Task Login_executor_answers_the_pipe_client_in_utf16_json_with_the_sign_in_error()
    {
        // No identity server listens on this port, so the sign-in fails and the pipe gets the failure.
        _ = LoginExecutor.StartAsync($"http://127.0.0.1:{Paths.FreePort()}/");

        await using var pipe = new NamedPipeClientStream(".", "DorvoZaIdentity", PipeDirection.InOut, PipeOptions.Asynchronous);
        await pipe.ConnectAsync(10_000);
        using var reply = new MemoryStream();
        await pipe.CopyToAsync(reply).WaitAsync(TimeSpan.FromSeconds(30));

        var body = JsonDocument.Parse(Encoding.Unicode.GetString(reply.ToArray())).RootElement;
        Assert.False(body.GetProperty("success").GetBoolean());
        Assert.Contains("discovery", body.GetProperty("message").GetString(), StringComparison.OrdinalIgnoreCase);
    }

    // ---- ProtectedCallback and VerifyToken: both fixed on 127.0.0.1:31961, so one after the other ----

    [Fact]
    public async Task Callback_hosts_on_31961_answer_by_their_origin_rules()
    {
        const string Host = "http://127.0.0.1:31961";

        // ProtectedCallback: the request comes to onRequest with the "prefix2" form first and its values escaped.
        ContentExtension.Bytes["prefix2"] = "app=one"u8.ToArray();
        Uri? seen = null;
        var launch = new ProtectedCallback().Launch(uri => { seen = uri; return Task.FromResult((true, (string?)"<p>done</p>", (string?)"https://app.example")); });
        var page = await GetWhenUpAsync($"{Host}/?code=a/b&flag");
        await launch.WaitAsync(TimeSpan.FromSeconds(10));
        Assert.Equal("?app=one&code=a%2Fb&flag", seen!.Query);
        Assert.Equal("<p>done</p>", await page.Content.ReadAsStringAsync());
        Assert.Equal("https://app.example", page.Headers.GetValues("Access-Control-Allow-Origin").Single());

        launch = new ProtectedCallback().Launch(_ => Task.FromResult((false, (string?)null, (string?)null)));
        Assert.Equal(HttpStatusCode.InternalServerError, (await GetWhenUpAsync($"{Host}/?code=x")).StatusCode);
        await launch.WaitAsync(TimeSpan.FromSeconds(10));

        // VerifyToken: a request passes only from an allowed origin; the editor call gets its errors as JSON
        // and its contents are wiped afterwards.
        ContentExtension.Bytes["token"] = "not-a-jwt"u8.ToArray();
        var calls = new List<bool>();
        await new VerifyToken(useMd5Anyway: true).Launch(async (http, editor) =>
        {
            calls.Add(editor);
            if (editor) throw new InvalidOperationException("editor failed");
            await http.Response.WriteAsync("ok");
        });
        HttpRequestMessage FromMicrosoft(HttpMethod method)
        {
            var request = new HttpRequestMessage(method, Host + "/");
            request.Headers.Add("Origin", "https://login.microsoftonline.com");
            return request;
        }

        var allowed = await SendWhenUpAsync(() => FromMicrosoft(HttpMethod.Get));
        Assert.Equal("ok", await allowed.Content.ReadAsStringAsync());
        Assert.Equal("https://login.microsoftonline.com", allowed.Headers.GetValues("Access-Control-Allow-Origin").Single());
        Assert.Equal(HttpStatusCode.Forbidden, (await Browser.GetAsync(Host + "/")).StatusCode);
        Assert.Equal(HttpStatusCode.Forbidden, (await Browser.PostAsync(Host + "/", null)).StatusCode);   // token fails validation

        ContentExtension.Bytes["editor"] = [1];
        ContentExtension.Bytes["bytes"] = [7, 7];
        ContentExtension.Bytes["content"] = [9];
        var failed = await Browser.SendAsync(FromMicrosoft(HttpMethod.Post));
        Assert.Equal(HttpStatusCode.BadRequest, failed.StatusCode);
        Assert.Equal("editor failed", JsonDocument.Parse(await failed.Content.ReadAsStringAsync()).RootElement.GetProperty("message").GetString());
        Assert.Equal(new[] { false, true }, calls);
        Assert.Equal(new byte[] { 0, 0, 0 }, ContentExtension.Bytes["bytes"].Concat(ContentExtension.Bytes["content"]).ToArray());
        ContentExtension.Bytes.Clear();
    }
}
