using System.IdentityModel.Tokens.Jwt;
using System.Net;
using System.Text.Json;
using DorvoZa.Data;

namespace DorvoZa.Identity.Tests;

/// <summary>The forum account client (API login/refresh, JWT checks, forum register/verify) and the forum OAuth callback route.</summary>
[Collection("broker")]
public class ForumOAuthTests : IDisposable
{
    readonly ProviderFixture _provider;
    readonly LocalHttpServer _server;
    readonly string _outDir = Directory.CreateTempSubdirectory("dorvoza-forum-").FullName;
    readonly string? _oldOutDir = Environment.GetEnvironmentVariable("DORVOZA_IDENTITY_OUT_DIR");
    HttpStatusCode _status = HttpStatusCode.OK;
    readonly string _loginToken = Jwt(TimeSpan.FromHours(1));

    public ForumOAuthTests(ProviderFixture provider)
    {
        _provider = provider;
        Environment.SetEnvironmentVariable("DORVOZA_IDENTITY_OUT_DIR", _outDir);
        _server = new LocalHttpServer((ctx, body) =>
        {
            if (_status != HttpStatusCode.OK) return LocalHttpServer.Reply(ctx, (int)_status, new { error = "user exists" });
            return ctx.Request.Url!.AbsolutePath switch
            {
                "/Identity/Login" => LocalHttpServer.Reply(ctx, 200, new { accessToken = _loginToken, refreshToken = Jwt(TimeSpan.FromDays(7)) }),
                "/Identity/refresh" => LocalHttpServer.Reply(ctx, 200, new { accessToken = "refreshed-access", refreshToken = "refreshed-refresh" }),
                "/index.php" => LocalHttpServer.Reply(ctx, 200, new { access_token = "forum-at" }),
                "/api/forum/userinfo" => LocalHttpServer.Reply(ctx, 200, new { user_id = 7, username = "rider" }),
                _ => LocalHttpServer.Reply(ctx, 200),
            };
        });
    }

    public void Dispose()
    {
        _server.Dispose();
        Environment.SetEnvironmentVariable("DORVOZA_IDENTITY_OUT_DIR", _oldOutDir);
    }

    static string Jwt(TimeSpan validFor) => new JwtSecurityTokenHandler().WriteToken(
        new JwtSecurityToken(notBefore: DateTime.UtcNow.AddDays(-8), expires: DateTime.UtcNow.Add(validFor)));

    void Store(object values) => File.WriteAllText(Path.Combine(_outDir, "forum-identity.json"), JsonSerializer.Serialize(values));

    IdentityApiService Api() => new(new HttpClient { BaseAddress = new Uri(_server.Url) });

    [Fact]
    public async Task Forum_callback_route_signs_in_exchanges_the_code_and_updates_the_forum_profile()
    {
        Store(new { forum_url = _server.Url.TrimEnd('/'), username = "rider", password = "pw" });
        Environment.SetEnvironmentVariable("DORVOZA_FORUM_API_URL", _server.Url);
        try
        {
            await using var broker = await Broker.StartAsync(_provider, _outDir);
            var page = await broker.Http.GetStringAsync("/api/forum/callback?code=code-123456");

            Assert.Equal("Login Successful. You may close this window", page);
        }
        finally
        {
            Environment.SetEnvironmentVariable("DORVOZA_FORUM_API_URL", null);
        }
        var paths = _server.Requests.Select(r => r.Path).ToList();
        Assert.Equal(["/Identity/Login", "/index.php", "/api/forum/userinfo", "/api/forum/UpdateForumProfile"], paths);
        Assert.Contains("\"userName\":\"rider\"", _server.Requests[0].Body);
        var exchange = _server.Requests[1];
        Assert.Contains("code=code-123456", exchange.Body);
        Assert.Equal("Basic " + Convert.ToBase64String("<forum-oauth-client-id>:<forum-oauth-client-secret>"u8.ToArray()), exchange.Headers["Authorization"]);
        Assert.Equal("Bearer forum-at", _server.Requests[2].Headers["Authorization"]);
        Assert.Equal("rider", JsonDocument.Parse(_server.Requests[3].Body).RootElement.GetProperty("username").GetString());
        Assert.Equal(_loginToken, JsonDocument.Parse(File.ReadAllText(Path.Combine(_outDir, "forum-identity.json"))).RootElement.GetProperty("Access_Token").GetString());
    }

    [Fact]
    public async Task Api_callback_updates_the_forum_profile_with_the_user_info()
    {
        await Api().Callback("code-1", _server.Url.TrimEnd('/'));

        Assert.Equal(["/index.php", "/api/forum/userinfo", "/api/forum/UpdateForumProfile"], _server.Requests.Select(r => r.Path));
        Assert.Equal("rider", JsonDocument.Parse(_server.Requests[2].Body).RootElement.GetProperty("username").GetString());
    }

    [Fact]
    public async Task Check_jwt_keeps_an_unexpired_access_token()
    {
        var token = Jwt(TimeSpan.FromMinutes(5));
        Store(new { Access_Token = token });
        Assert.Equal(token, await Api().CheckJwtAsync("u", "p"));
        Assert.Empty(_server.Requests);
    }

    [Fact]
    public async Task Check_jwt_refreshes_when_the_refresh_token_has_more_than_an_hour_left()
    {
        Store(new { Access_Token = Jwt(TimeSpan.FromMinutes(-1)), Refresh_Token = Jwt(TimeSpan.FromHours(5)) });

        Assert.Equal("refreshed-access", await Api().CheckJwtAsync("u", "p"));

        Assert.Equal("/Identity/refresh", _server.Requests.Single().Path);
        Assert.Equal("refreshed-refresh", IdentityToken.GetToken("Refresh_Token"));
    }

    [Fact]
    public async Task Check_jwt_signs_in_again_when_the_refresh_token_is_missing_or_about_to_expire()
    {
        Store(new { Access_Token = Jwt(TimeSpan.FromMinutes(-1)), Refresh_Token = Jwt(TimeSpan.FromMinutes(30)) });
        Assert.Equal(_loginToken, await Api().CheckJwtAsync("u", "p"));

        Store(new { });
        Assert.Equal(_loginToken, await Api().CheckJwtAsync("u", "p"));
        Assert.All(_server.Requests, r => Assert.Equal("/Identity/Login", r.Path));
    }

    [Fact]
    public async Task Refused_login_throws()
    {
        _status = HttpStatusCode.Unauthorized;
        await Assert.ThrowsAsync<HttpRequestException>(() => Api().LoginAsync("u", "bad"));
    }

    [Fact]
    public void Jwt_expiry_is_read_from_the_token()
    {
        Assert.True(IdentityApiService.IsJwtTokenExpired(Jwt(TimeSpan.FromSeconds(-5))));
        Assert.False(IdentityApiService.IsJwtTokenExpired(Jwt(TimeSpan.FromMinutes(5))));
    }

    [Fact]
    public async Task Forum_register_and_verify_post_their_data_and_throw_with_the_server_error()
    {
        await Api().ForumRegisterAsync("7", "rider", "r@x.y");
        await Api().ForumVerifyAsync("tok", "rider");
        Assert.Equal(["/Api/Forum/RegisterForum", "/Api/Forum/Verifyuser"], _server.Requests.Select(r => r.Path));
        Assert.Contains("\"email\":\"r@x.y\"", _server.Requests[0].Body);

        _status = HttpStatusCode.Conflict;
        var register = await Assert.ThrowsAsync<Exception>(() => Api().ForumRegisterAsync("7", "rider", "r@x.y"));
        Assert.Contains("user exists", register.Message);
        await Assert.ThrowsAsync<Exception>(() => Api().ForumVerifyAsync("tok", "rider"));
    }

    [Fact]
    public async Task Check_verified_only_logs_a_refusal()
    {
        _status = HttpStatusCode.NotFound;
        await Api().CheckVerified("rider");
        Assert.Equal("/Api/Forum/CheckVerified", _server.Requests.Single().Path);
    }

    [Fact]
    public async Task Failed_update_download_is_rethrown()
    {
        _status = HttpStatusCode.NotFound;
        await Assert.ThrowsAsync<HttpRequestException>(() => Api().DownloadAndExecuteUpdateAsync(_server.Url + "setup.exe"));
    }

    [Fact]
    public async Task Forum_callback_without_an_access_token_stops_before_the_api()
    {
        var forum = new LocalHttpServer((ctx, _) => LocalHttpServer.Reply(ctx, 200, new { access_token = (string?)null }));
        using (forum)
            await new ConvertAnonymousData { _client = { BaseAddress = new Uri(_server.Url) } }.Callback("c", forum.Url.TrimEnd('/'));
        Assert.Empty(_server.Requests);
    }
}
