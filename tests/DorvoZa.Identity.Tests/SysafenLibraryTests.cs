using System.Net;
using System.Net.Sockets;
using System.Security.Claims;
using System.Text;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;
using NetSparkleUpdater.Enums;
using Serilog;
using SYSAFEN.App.Desktop.Internal;
using SYSAFEN.Identity.Authentication;
using SYSAFEN.Identity.Internal;
using SYSAFEN.Identity.Service.Util;
using SYSAFEN.Identity.Util;

namespace DorvoZa.Identity.Tests;

/// <summary>The SYSAFEN identity library (src/SYSAFEN) through its public calls.</summary>
public class SysafenLibraryTests
{
    static string Segment(string json) => Base64UrlUtil.Base64UrlEncode(Encoding.UTF8.GetBytes(json));

    /// <summary>A signed-in LoginResult as OidcClient hands it out (its User setter is not public).</summary>
    static LoginResult LoginWith(params Claim[] claims)
    {
        var result = new LoginResult();
        typeof(LoginResult).GetProperty(nameof(LoginResult.User))!.SetValue(result, new ClaimsPrincipal(new ClaimsIdentity(claims, "oidc")));
        return result;
    }

    // ---- JwtUtil ----

    [Fact]
    public void JwtUtil_reads_payload_header_and_claims()
    {
        var jwt = $"{Segment("{\"alg\":\"RS256\",\"typ\":\"JWT\"}")}.{Segment("{\"iss\":\"https://idp\",\"sub\":\"42\"}")}.sig";

        Assert.Equal("\"iss\":\"https://idp\",\"sub\":\"42\"", JwtUtil.GetIssuer(jwt));
        Assert.Equal("{\"alg\":\"RS256\",\"typ\":\"JWT\"}", JwtUtil.GetToken(jwt));

        var login = LoginWith(new Claim("sid", "app-7"), new Claim("email", "a@b.test"));
        Assert.Equal("app-7", JwtUtil.GetAppIdentifyFromJWT(login));
        Assert.Equal("a@b.test", JwtUtil.GetEmailFromJWT(login));
    }

    [Fact]
    public void JwtUtil_fails_on_a_one_segment_token_and_on_missing_claims()
    {
        Assert.Throws<IndexOutOfRangeException>(() => JwtUtil.GetIssuer(Segment("{}")));
        var login = LoginWith(new Claim("sub", "1"));
        Assert.Throws<NullReferenceException>(() => JwtUtil.GetEmailFromJWT(login));
        Assert.Throws<NullReferenceException>(() => JwtUtil.GetAppIdentifyFromJWT(login));
    }

    // ---- Base64UrlUtil ----

    [Fact]
    public void Base64Url_round_trips_and_makes_a_pkce_verifier()
    {
        var bytes = Encoding.UTF8.GetBytes("{\"n\":\"ÿ?>\"}");
        var encoded = Base64UrlUtil.Base64UrlEncode(bytes);
        Assert.DoesNotContain('=', encoded);
        Assert.DoesNotContain('+', encoded);
        Assert.DoesNotContain('/', encoded);
        Assert.Equal("{\"n\":\"ÿ?>\"}", Base64UrlUtil.Base64UrlDecode(encoded));

        var verifier = Base64UrlUtil.CreateCodeVerifier();
        Assert.Equal(43, verifier.Length);
        Assert.NotEqual(verifier, Base64UrlUtil.CreateCodeVerifier());
    }

    [Theory]
    [InlineData("YQ", "a")]      // 2 mod 4: "=="
    [InlineData("YWI", "ab")]    // 3 mod 4: "="
    [InlineData("YWJj", "abc")]  // 0 mod 4: as is
    public void Base64Url_restores_padding(string encoded, string text) =>
        Assert.Equal(text, Base64UrlUtil.Base64UrlDecode(encoded));

    [Fact]
    public void Base64Url_refuses_a_length_of_one_mod_four() =>
        Assert.Throws<ArgumentOutOfRangeException>(() => Base64UrlUtil.Base64UrlDecode("YWJjZ"));

    // ---- HttpClientUtil ----

    [Fact]
    public async Task HttpClientUtil_client_sends_the_oidc_client_user_agent()
    {
        using var server = new HttpListener();
        var url = $"http://127.0.0.1:{Paths.FreePort()}/";
        server.Prefixes.Add(url);
        server.Start();
        var seen = Task.Run(async () =>
        {
            var ctx = await server.GetContextAsync();
            var agent = ctx.Request.UserAgent;
            ctx.Response.Close();
            return agent;
        });

        using var client = HttpClientUtil.CreateHttpClient();
        (await client.GetAsync(url)).EnsureSuccessStatusCode();

        Assert.StartsWith("Duende.IdentityModel.OidcClient/", await seen);
    }

    [Fact]
    public async Task HttpClientUtil_uses_a_supplied_handler_as_given()
    {
        var handler = new RecordingHandler();
        using var client = HttpClientUtil.CreateHttpClient(handler);
        await client.GetAsync("http://127.0.0.1:9/never-sent");
        Assert.Equal("http://127.0.0.1:9/never-sent", handler.Seen!.RequestUri!.ToString());
        Assert.Equal(HttpExtensions.DefaultUserAgent, handler.Seen.Headers.UserAgent.ToString());
    }

    sealed class RecordingHandler : HttpMessageHandler
    {
        public HttpRequestMessage? Seen;
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken ct)
        {
            Seen = request;
            return Task.FromResult(new HttpResponseMessage(HttpStatusCode.NoContent));
        }
    }

    // ---- HttpListenerUtil (fixed prefix http://localhost:5000/) ----

    [Collection("localhost-5000")]
    public class AuthCodeListener
    {
        static async Task<HttpResponseMessage> SendUntilListening(Func<HttpClient, Task<HttpResponseMessage>> send)
        {
            using var http = new HttpClient();
            for (var i = 0; ; i++)
            {
                try { return await send(http); }
                catch (HttpRequestException) when (i < 50) { await Task.Delay(100); }
            }
        }

        [Fact]
        public async Task WaitForAuthCode_returns_the_code_and_tells_the_browser()
        {
            var wait = HttpListenerUtil.WaitForAuthCode();
            var page = await SendUntilListening(h => h.GetAsync("http://localhost:5000/callback?state=s1&code=abc123"));

            Assert.Equal("abc123", await wait);
            Assert.Equal(HttpStatusCode.OK, page.StatusCode);
            Assert.Contains("authorization code was received", await page.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task WaitForAuthCode_answers_500_and_null_without_a_code()
        {
            var wait = HttpListenerUtil.WaitForAuthCode();
            var page = await SendUntilListening(h => h.GetAsync("http://localhost:5000/callback?error=access_denied"));

            Assert.Null(await wait);
            Assert.Equal(HttpStatusCode.InternalServerError, page.StatusCode);
            Assert.Contains("does not contain auth code", await page.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task WaitForAuthCode_returns_null_for_a_post()
        {
            var wait = HttpListenerUtil.WaitForAuthCode();
            _ = SendUntilListening(h => h.PostAsync("http://localhost:5000/callback?code=abc", null)).ContinueWith(t => t.Exception);
            Assert.Null(await wait.WaitAsync(TimeSpan.FromSeconds(10)));
        }
    }

    // ---- LocalTcpSink -> LocalTcpListener ----

    [Fact]
    public async Task Sink_lines_reach_the_listener_Messages_event_and_blank_lines_are_dropped()
    {
        var received = new List<string>();
        var two = new TaskCompletionSource();
        void OnMessage(string line) { lock (received) { received.Add(line); if (received.Count == 2) two.TrySetResult(); } }
        LocalTcpListener.Messages += OnMessage;
        try
        {
            if (LocalTcpListener.Port == 0) LocalTcpListener.Start(new LoggerConfiguration().CreateLogger());
            using var sink = WithPort(LocalTcpListener.Port.ToString());

            sink.Write("{\"@m\":\"first\"}");
            sink.Write("");
            sink.Write("{\"@m\":\"second\"}");

            await two.Task.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal(new[] { "{\"@m\":\"first\"}", "{\"@m\":\"second\"}" }, received);
        }
        finally
        {
            LocalTcpListener.Messages -= OnMessage;
        }
    }

    [Fact]
    public void Sink_without_a_usable_port_is_a_silent_no_op()
    {
        // No variable, an unparsable one, and a port nobody listens on: Write does nothing and never throws.
        var closed = FreeClosedPort();
        foreach (var value in new[] { null, "not-a-port", closed.ToString() })
        {
            var sink = WithPort(value);
            sink.Write("{\"@m\":\"lost\"}");
            sink.Dispose();
        }
        Assert.Contains($"TCP connect to 127.0.0.1:{closed} failed", File.ReadAllText(LogErrorFile.FilePath));
    }

    static LocalTcpSink WithPort(string? value)
    {
        Environment.SetEnvironmentVariable("SYSAFEN_LOG_PORT", value);
        try { return new LocalTcpSink(); }
        finally { Environment.SetEnvironmentVariable("SYSAFEN_LOG_PORT", null); }
    }

    static int FreeClosedPort()
    {
        using var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        return ((IPEndPoint)l.LocalEndpoint).Port;
    }

    // ---- NoOpBrowser, NetSparkleUtil ----

    [Fact]
    public async Task NoOpBrowser_refuses_the_browser_flow() =>
        await Assert.ThrowsAsync<InvalidOperationException>(() => new NoOpBrowser().InvokeAsync(new BrowserOptions("https://idp/authorize", "http://127.0.0.1/cb")));

    [Fact]
    public void NetSparkleUtil_relaunches_only_for_DeployAndRun()
    {
        Assert.Equal("/S /R", NetSparkleUtil.DetermineInstallerArguments(InstallModes.DeployAndRun));
        Assert.Equal("/S /NR", NetSparkleUtil.DetermineInstallerArguments((InstallModes)1));
    }
}
