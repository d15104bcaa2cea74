using System.Collections.Concurrent;
using System.Net;
using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Web;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.Identity.Tests;

/// <summary>
/// The OIDC service set (login, code exchange, refresh, userinfo, callback server) against the provider
/// stand-in, and <see cref="AuthenticationService"/> against <see cref="IdentityApi"/>, a DorvoZa Identity API on
/// 127.0.0.1 made for the test (the real API is not on this machine).
/// </summary>
[Collection("broker")]
public class OidcServiceSetTests(ProviderFixture provider)
{
    static readonly HttpClient Browser = new();

    OidcLoginOptions Options(int? port = null) => new()
    {
        Authority = provider.Authority,
        ClientId = "oidc-desktop",
        RequireHttps = false,
        Port = port,
        AuthorizationEndpoint = provider.Authority + "/authorize",
        TokenEndpoint = provider.Authority + "/token",
        UserInfoEndpoint = provider.Authority + "/userinfo",
    };

    /// <summary>Authorize at the stand-in with a PKCE pair of the test's own; the code from its redirect.</summary>
    async Task<(string Code, string Verifier, string Redirect)> AuthorizeAsync(string scope = "openid offline_access")
    {
        var verifier = Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
        var challenge = Base64UrlEncoder.Encode(SHA256.HashData(Encoding.ASCII.GetBytes(verifier)));
        var redirect = "http://127.0.0.1:1/callback";
        using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        var res = await http.GetAsync(QueryHelpers.AddQueryString(provider.Authority + "/authorize", new Dictionary<string, string?>
        {
            ["client_id"] = "oidc-desktop", ["response_type"] = "code", ["redirect_uri"] = redirect, ["scope"] = scope,
            ["code_challenge"] = challenge, ["code_challenge_method"] = "S256",
        }));
        var code = QueryHelpers.ParseQuery(res.Headers.Location!.Query)["code"].ToString();
        return (code, verifier, redirect);
    }

    async Task<OidcTokenExchangeResult> ExchangeAsync()
    {
        var (code, verifier, redirect) = await AuthorizeAsync();
        return await new OidcTokenService(NullLogger<OidcTokenService>.Instance).ExchangeAsync(Options(), code, verifier, redirect);
    }

    // ---- OidcLoginService + OAuthCallbackServer ----

    [Fact]
    public async Task SignIn_runs_the_browser_round_trip_through_the_callback_server()
    {
        var callbacks = new OAuthCallbackServer(NullLogger<OAuthCallbackServer>.Instance);
        var service = new OidcLoginService(NullLogger<OidcLoginService>.Instance, callbacks);
        var port = callbacks.GetAvailablePort();

        var result = await service.SignInAsync(Options(port), async url =>
        {
            var callback = callbacks.ListenForCallbackAsync(port);
            Assert.True((await Browser.GetAsync(url)).IsSuccessStatusCode);
            return await callback;
        });

        Assert.True(result.Successful, result.Error);
        Assert.Equal("demo-user", result.UserId);
        Assert.Equal(port, result.Port);
        Assert.NotNull(result.RefreshToken);
        Assert.InRange(result.ExpiresIn - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), 3500, 3600);
    }

    [Fact]
    public async Task SignIn_without_a_callback_url_is_a_cancelled_sign_in()
    {
        var service = new OidcLoginService(NullLogger<OidcLoginService>.Instance, new OAuthCallbackServer(NullLogger<OAuthCallbackServer>.Instance));
        string? opened = null;

        var result = await service.SignInAsync(Options(), url => { opened = url; return Task.FromResult(""); });

        Assert.False(result.Successful);
        Assert.Equal("用户取消授权", result.Error);
        Assert.StartsWith(provider.Authority + "/authorize?", opened);
        Assert.Contains("redirect_uri=" + Uri.EscapeDataString($"http://127.0.0.1:{result.Port}/callback"), opened);

        // endpoints left empty are found by discovery
        var discovered = Options();
        discovered.AuthorizationEndpoint = discovered.TokenEndpoint = discovered.UserInfoEndpoint = null;
        opened = null;
        Assert.Equal("用户取消授权", (await service.SignInAsync(discovered, url => { opened = url; return Task.FromResult(""); })).Error);
        Assert.StartsWith(provider.Authority + "/authorize?", opened);
    }

    [Fact]
    public async Task SignIn_reports_the_providers_error_and_checks_its_options()
    {
        var callbacks = new OAuthCallbackServer(NullLogger<OAuthCallbackServer>.Instance);
        var service = new OidcLoginService(NullLogger<OidcLoginService>.Instance, callbacks);

        var denied = await service.SignInAsync(Options(), url =>
        {
            var state = QueryHelpers.ParseQuery(new Uri(url).Query)["state"];
            return Task.FromResult($"http://127.0.0.1:1/callback?error=access_denied&error_description=no&state={state}");
        });
        Assert.False(denied.Successful);
        Assert.Equal("access_denied", denied.Error);

        await Assert.ThrowsAsync<ArgumentException>(() => service.SignInAsync(new OidcLoginOptions { ClientId = "x" }, _ => Task.FromResult("")));
        await Assert.ThrowsAsync<ArgumentException>(() => service.SignInAsync(new OidcLoginOptions { IdProvider = provider.Authority }, _ => Task.FromResult("")));
    }

    [Fact]
    public async Task Callback_server_answers_other_paths_with_404_and_returns_the_callback()
    {
        var callbacks = new OAuthCallbackServer(NullLogger<OAuthCallbackServer>.Instance);
        var port = callbacks.GetAvailablePort();
        var listen = callbacks.ListenForCallbackAsync(port, "/signin");
        await WaitListeningAsync($"http://127.0.0.1:{port}/");

        Assert.Equal(HttpStatusCode.NotFound, (await Browser.GetAsync($"http://127.0.0.1:{port}/favicon.ico")).StatusCode);
        Assert.False(listen.IsCompleted);
        var page = await Browser.GetAsync($"http://127.0.0.1:{port}/SignIn/?code=abc&state=s");

        Assert.Contains("认证已完成", await page.Content.ReadAsStringAsync());
        Assert.Equal($"http://127.0.0.1:{port}/SignIn/?code=abc&state=s", await listen);
    }

    // ---- OidcTokenService ----

    [Fact]
    public async Task Exchange_turns_a_code_and_verifier_into_tokens()
    {
        var tokens = await ExchangeAsync();

        Assert.NotEmpty(tokens.AccessToken);
        Assert.NotNull(tokens.RefreshToken);
        Assert.NotNull(tokens.IdentityToken);
        Assert.Equal(3600, tokens.ExpiresIn);
        Assert.Equal("Bearer", tokens.TokenType);
    }

    [Fact]
    public async Task Exchange_fails_on_a_refused_code_and_checks_its_inputs_first()
    {
        var service = new OidcTokenService(NullLogger<OidcTokenService>.Instance);
        var (code, verifier, redirect) = await AuthorizeAsync();
        await service.ExchangeAsync(Options(), code, verifier, redirect);

        var reused = await Assert.ThrowsAsync<InvalidOperationException>(() => service.ExchangeAsync(Options(), code, verifier, redirect));
        Assert.Contains("invalid_grant", reused.Message);
        Assert.Contains("status 400", reused.Message);

        var noEndpoint = Options();
        noEndpoint.TokenEndpoint = null;
        await Assert.ThrowsAsync<ArgumentException>(() => service.ExchangeAsync(noEndpoint, "c", "v", "r"));
        await Assert.ThrowsAsync<ArgumentException>(() => service.ExchangeAsync(Options(), "c", " ", "r"));
    }

    // ---- OidcRefreshService ----

    [Fact]
    public async Task Refresh_gets_new_tokens_and_the_old_refresh_token_dies()
    {
        var service = new OidcRefreshService(NullLogger<OidcRefreshService>.Instance);
        var first = await ExchangeAsync();

        var refreshed = await service.RefreshAsync(Options(), first.RefreshToken!);

        Assert.NotEmpty(refreshed.AccessToken);
        Assert.NotEqual(first.RefreshToken, refreshed.RefreshToken);
        Assert.Equal(provider.Authority + "/token", refreshed.TokenEndpoint);
        var reused = await Assert.ThrowsAsync<InvalidOperationException>(() => service.RefreshAsync(Options(), first.RefreshToken!));
        Assert.Contains("invalid_grant", reused.Message);
        await Assert.ThrowsAsync<ArgumentException>(() => service.RefreshAsync(Options(), ""));
    }

    // ---- OidcUserInfoService ----

    [Fact]
    public async Task UserInfo_returns_the_providers_json_for_the_access_token()
    {
        var service = new OidcUserInfoService(NullLogger<OidcUserInfoService>.Instance);
        var tokens = await ExchangeAsync();

        var json = await service.GetUserInfoJsonAsync(provider.Authority + "/userinfo", tokens.AccessToken);

        Assert.Equal("demo-user", JsonDocument.Parse(json!).RootElement.GetProperty("sub").GetString());
        Assert.Null(await service.GetUserInfoJsonAsync(provider.Authority + "/userinfo", "not-a-token"));
        Assert.Null(await service.GetUserInfoJsonAsync("http://127.0.0.1:1/userinfo", tokens.AccessToken));
    }

    [Fact]
    public async Task Username_comes_from_the_username_field_only()
    {
        var service = new OidcUserInfoService(NullLogger<OidcUserInfoService>.Instance);
        await using var api = new IdentityApi();
        api.Answer("/userinfo", 200, new { sub = "u1", username = "alice" });
        Assert.Equal("alice", await service.TryGetUsernameAsync(api.Url + "/userinfo", "t"));
        Assert.Equal("Bearer t", api.Sent("/userinfo").Headers["Authorization"]);

        api.Answer("/userinfo", 200, new { sub = "u1", username = 7 });
        Assert.Null(await service.TryGetUsernameAsync(api.Url + "/userinfo", "t"));
        api.Answer("/userinfo", 200, new { sub = "u1", name = "alice" });
        Assert.Null(await service.TryGetUsernameAsync(api.Url + "/userinfo", "t"));
    }

    // ---- AuthenticationService (DorvoZa Identity API) ----

    [Fact]
    public async Task Email_and_password_login_returns_the_servers_jwt()
    {
        await using var api = new IdentityApi();
        api.Answer("/api/email/login", 200, new { token = "jwt-1", email = "a@example.org", displayName = "A", role = "admin" });

        var login = await new AuthenticationService(api.Url + "/").LoginAsync("a@example.org", "pw");

        Assert.Equal(new DorvoZa.Identity.Abstractions.LoginResult("jwt-1", "a@example.org", "A", "admin"), login);
        Assert.Equal("a@example.org", api.Sent("/api/email/login").Json.GetProperty("email").GetString());
        Assert.Equal("pw", api.Sent("/api/email/login").Json.GetProperty("password").GetString());
    }

    [Theory]
    [InlineData(401, "邮箱或密码错误")]
    [InlineData(403, "该账户已被禁用")]
    [InlineData(500, "登录失败，请稍后重试")]
    public async Task Email_login_failures_get_their_message(int status, string message)
    {
        await using var api = new IdentityApi();
        api.Answer("/api/email/login", status, new { });

        var ex = await Assert.ThrowsAsync<DorvozaAuthenticationException>(() => new AuthenticationService(api.Url).LoginAsync("a@example.org", "pw"));
        Assert.Equal(message, ex.Message);
    }

    [Fact]
    public async Task Email_code_is_sent_then_exchanged_for_a_jwt()
    {
        await using var api = new IdentityApi();
        var service = new AuthenticationService(api.Url);
        api.Answer("/api/verify/send", 200, new { message = "sent", expiresInSeconds = 300 });
        api.Answer("/api/verify/login", 200, new { token = "jwt-2", email = "a@example.org", displayName = "A", role = "user" });

        var sent = await service.SendVerificationCodeAsync("a@example.org", "login");
        var login = await service.LoginWithEmailCodeAsync("a@example.org", "123456");

        Assert.Equal(("sent", 300), (sent.Message, sent.ExpiresInSeconds));
        Assert.Equal("login", api.Sent("/api/verify/send").Json.GetProperty("purpose").GetString());
        Assert.Equal("123456", api.Sent("/api/verify/login").Json.GetProperty("code").GetString());
        Assert.Equal("jwt-2", login.Token);
    }

    [Fact]
    public async Task Email_code_failures_get_their_message()
    {
        await using var api = new IdentityApi();
        var service = new AuthenticationService(api.Url);
        api.Answer("/api/verify/send", 429, new { });
        api.Answer("/api/verify/login", 401, new { });

        Assert.Equal("请求过于频繁，请稍后再试", (await Assert.ThrowsAsync<DorvozaAuthenticationException>(() => service.SendVerificationCodeAsync("a@example.org", "login"))).Message);
        Assert.Equal("验证码错误或已过期", (await Assert.ThrowsAsync<DorvozaAuthenticationException>(() => service.LoginWithEmailCodeAsync("a@example.org", "1"))).Message);
        api.Answer("/api/verify/send", 500, new { });
        Assert.Equal("发送验证码失败", (await Assert.ThrowsAsync<DorvozaAuthenticationException>(() => service.SendVerificationCodeAsync("a@example.org", "login"))).Message);
    }

    [Fact]
    public async Task Authorization_code_goes_to_the_server_with_a_pkce_verifier()
    {
        await using var api = new IdentityApi();
        var service = new AuthenticationService(api.Url);
        api.Answer("/api/oauth/token", 200, new { token = "jwt-3", email = "a@example.org", displayName = "A", role = "user" });

        var login = await service.CompleteOidcLoginAsync("the-code");

        var sent = api.Sent("/api/oauth/token").Json;
        Assert.Equal("jwt-3", login.Token);
        Assert.Equal("the-code", sent.GetProperty("authorization_code").GetString());
        Assert.Equal("<client-id>", sent.GetProperty("client_id").GetString());
        Assert.Matches("^[A-Za-z0-9_-]{43}$", sent.GetProperty("code_verifier").GetString());
        api.Answer("/api/oauth/token", 400, new { });
        Assert.Equal("授权失败，授权码无效或已被使用", (await Assert.ThrowsAsync<DorvozaAuthenticationException>(() => service.CompleteOidcLoginAsync("used"))).Message);
    }

    [Fact]
    public async Task Status_reads_is_healthy_in_any_casing_and_fails_on_an_error_status()
    {
        await using var api = new IdentityApi();
        var service = new AuthenticationService(api.Url);
        api.Answer("/api/status", 200, new { ISHEALTHY = true, users = 3 });

        Assert.True((await service.GetStatusAsync()).IsHealthy);
        api.Answer("/api/status", 503, new { });
        Assert.Equal("无法获取认证服务状态", (await Assert.ThrowsAsync<DorvozaAuthenticationException>(service.GetStatusAsync)).Message);
    }

    [Fact]
    public async Task Oidc_login_posts_the_code_back_to_the_loopback_sso_listener()
    {
        await using var api = new IdentityApi();
        using var browser = new SystemBrowserOnPath();
        var service = new AuthenticationService(api.Url) { Authority = api.Url };
        string? announced = null;
        Action<string> announce = u => announced = u;
        IdentityModel.OidcClient.HttpListener.DefaultSystemBrowser.AuthorizeUrlGenerated += announce;

        var start = service.StartOidcLoginAsync();
        var url = await browser.NextUrlAsync(start);
        IdentityModel.OidcClient.HttpListener.DefaultSystemBrowser.AuthorizeUrlGenerated -= announce;
        Assert.Equal(url, announced);
        var query = QueryHelpers.ParseQuery(new Uri(url).Query);
        Assert.Equal("form_post", query["response_mode"]);
        Assert.Equal("http://127.0.0.1:45000/sso", query["redirect_uri"]);
        await IdentityApi.SubmitFormPostAsync(await Browser.GetStringAsync(url));
        var started = await start;

        Assert.Equal("http://127.0.0.1:45000/sso", started.RedirectUri);
        var login = await started.Completion;
        Assert.Equal(("a@example.org", "Ann", "admin"), (login.Email, login.DisplayName, login.Role));
        Assert.Equal(3, login.Token.Split('.').Length);
    }

    [Fact]
    public async Task Oidc_login_error_is_an_authentication_exception()
    {
        await using var api = new IdentityApi { RefuseLogin = true };
        using var browser = new SystemBrowserOnPath();
        var service = new AuthenticationService(api.Url) { Authority = api.Url };

        var start = service.StartOidcLoginAsync();
        await IdentityApi.SubmitFormPostAsync(await Browser.GetStringAsync(await browser.NextUrlAsync(start)));

        var ex = await Assert.ThrowsAsync<DorvozaAuthenticationException>(() => start);
        Assert.Equal("OIDC 登录错误: access_denied", ex.Message);
    }

    internal static async Task WaitListeningAsync(string url)
    {
        using var http = new HttpClient();
        for (var i = 0; i < 100; i++)
        {
            try { await http.SendAsync(new HttpRequestMessage(HttpMethod.Head, url + "?probe")); return; }
            catch (HttpRequestException) { await Task.Delay(50); }
        }
    }
}

/// <summary>
/// A DorvoZa Identity API on 127.0.0.1: the /api routes answer what the test sets with <see cref="Answer"/>, and it
/// is an OpenID provider whose identity tokens carry email, displayName and role, answering authorize with a
/// form_post page when asked. <see cref="Sent"/> gives the last request to a path.
/// </summary>
sealed class IdentityApi : IAsyncDisposable
{
    readonly LocalHttpServer _server;
    readonly RsaSecurityKey _key = new(RSA.Create(2048)) { KeyId = "identity-api" };
    readonly ConcurrentDictionary<string, (int Status, object Body)> _answers = new();
    readonly ConcurrentDictionary<string, string?> _codes = new();   // code -> nonce
    public string Url { get; }
    public bool RefuseLogin { get; init; }

    public IdentityApi()
    {
        _server = new LocalHttpServer(AnswerAsync);
        Url = _server.Url.TrimEnd('/');
    }

    public void Answer(string path, int status, object body) => _answers[path] = (status, body);

    /// <summary>The headers and JSON body of the last request to the path.</summary>
    public (Dictionary<string, string> Headers, JsonElement Json) Sent(string path)
    {
        var (_, headers, body) = _server.Requests.Last(r => r.Path == path);
        return (headers, body.StartsWith('{') ? JsonDocument.Parse(body).RootElement : default);
    }

    async Task AnswerAsync(HttpListenerContext ctx, string body)
    {
        var r = ctx.Request;
        var path = r.Url!.AbsolutePath;
        if (_answers.TryGetValue(path, out var answer))
        {
            await LocalHttpServer.Reply(ctx, answer.Status, answer.Body);
            return;
        }
        switch (path)
        {
            case "/.well-known/openid-configuration":
                await LocalHttpServer.Reply(ctx, 200, new
                {
                    issuer = Url, authorization_endpoint = $"{Url}/authorize", token_endpoint = $"{Url}/token",
                    jwks_uri = $"{Url}/jwks", userinfo_endpoint = $"{Url}/userinfo",
                });
                break;
            case "/jwks":
                var p = _key.Rsa.ExportParameters(false);
                await LocalHttpServer.Reply(ctx, 200, new { keys = new[] { new { kty = "RSA", use = "sig", alg = "RS256", kid = "identity-api", n = Base64UrlEncoder.Encode(p.Modulus), e = Base64UrlEncoder.Encode(p.Exponent) } } });
                break;
            case "/authorize":
                var q = r.QueryString;
                var code = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
                _codes[code] = q["nonce"];
                var fields = RefuseLogin
                    ? new Dictionary<string, string?> { ["error"] = "access_denied", ["state"] = q["state"] }
                    : new Dictionary<string, string?> { ["code"] = code, ["state"] = q["state"] };
                if (q["response_mode"] == "form_post")
                {
                    var inputs = string.Concat(fields.Select(f => $"<input type=\"hidden\" name=\"{f.Key}\" value=\"{HttpUtility.HtmlAttributeEncode(f.Value)}\"/>"));
                    ctx.Response.ContentType = "text/html";
                    await ctx.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes($"<form method=\"post\" action=\"{HttpUtility.HtmlAttributeEncode(q["redirect_uri"])}\">{inputs}</form>"));
                }
                else
                {
                    ctx.Response.Redirect(QueryHelpers.AddQueryString(q["redirect_uri"]!, fields));
                }
                break;
            case "/token":
                var form = HttpUtility.ParseQueryString(body);
                if (!_codes.TryRemove(form["code"] ?? "", out var nonce))
                {
                    await LocalHttpServer.Reply(ctx, 400, new { error = "invalid_grant" });
                    break;
                }
                var claims = new Dictionary<string, object> { ["sub"] = "u-ann", ["email"] = "a@example.org", ["displayName"] = "Ann", ["role"] = "admin" };
                if (nonce is not null) claims["nonce"] = nonce;
                var idToken = new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
                {
                    Issuer = Url, Audience = form["client_id"], Expires = DateTime.UtcNow.AddHours(1), Claims = claims,
                    SigningCredentials = new SigningCredentials(_key, SecurityAlgorithms.RsaSha256),
                });
                await LocalHttpServer.Reply(ctx, 200, new { access_token = "at-" + form["code"], id_token = idToken, token_type = "Bearer", expires_in = 3600 });
                break;
            case "/userinfo":
                await LocalHttpServer.Reply(ctx, 200, new { sub = "u-ann" });
                break;
            default:
                ctx.Response.StatusCode = 404;
                break;
        }
    }

    /// <summary>Plays the browser on a form_post page: posts its hidden fields to the form's action.</summary>
    public static async Task SubmitFormPostAsync(string page)
    {
        var action = HttpUtility.HtmlDecode(Regex.Match(page, "action=\"([^\"]*)\"").Groups[1].Value);
        var fields = Regex.Matches(page, "name=\"([^\"]*)\" value=\"([^\"]*)\"")
            .ToDictionary(m => m.Groups[1].Value, m => HttpUtility.HtmlDecode(m.Groups[2].Value));
        using var http = new HttpClient();
        (await http.PostAsync(action, new FormUrlEncodedContent(fields))).EnsureSuccessStatusCode();
    }

    public ValueTask DisposeAsync()
    {
        _server.Dispose();
        return ValueTask.CompletedTask;
    }
}
