using System.Net;
using System.Net.Http.Headers;
using System.Text.Json;
using Identity;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.IdentityModel.JsonWebTokens;
using ConnectorDb = Identity.Connector.Data.IdentityDbContext;

namespace DorvoZa.Identity.Tests;

/// <summary>
/// The Identity web through the running broker: password reset (/Password, /Cp), QuickAuth tokens, the
/// entitlements /userinfo and the HTTPS enforcement branch, over SQLite files of their own (ConnectionStrings:Mwl,
/// :Entitlements). Run under `flock /tmp/broker-8081.lock`.
/// </summary>
[Collection("broker")]
public sealed class IdentityWebTests(ProviderFixture provider)
{
    const string ReturnUrl = "http://127.0.0.1:9/app/done";

    sealed class Web : IAsyncDisposable
    {
        public required Broker Broker { get; init; }
        public required string Mwl { get; init; }
        public required string Entitlements { get; init; }

        public MwlDBContext Db() => new(new DbContextOptionsBuilder<MwlDBContext>().UseSqlite(Mwl).Options);

        public ConnectorDb Users() => new(new DbContextOptionsBuilder<ConnectorDb>().UseSqlite(Entitlements).Options);

        public async ValueTask DisposeAsync()
        {
            await Broker.DisposeAsync();
            foreach (var cs in new[] { Mwl, Entitlements }) File.Delete(cs["Data Source=".Length..cs.IndexOf(';')]);
        }
    }

    async Task<Web> StartAsync(Dictionary<string, string>? extra = null)
    {
        var dir = Path.GetTempPath();
        var env = new Dictionary<string, string>(extra ?? [])
        {
            ["ConnectionStrings__Mwl"] = $"Data Source={Path.Combine(dir, $"dorvoza-mwl-{Guid.NewGuid():N}.sqlite")};Pooling=false",
            ["ConnectionStrings__Entitlements"] = $"Data Source={Path.Combine(dir, $"dorvoza-ent-{Guid.NewGuid():N}.sqlite")};Pooling=false",
        };
        foreach (var (k, v) in env) Environment.SetEnvironmentVariable(k, v);
        try
        {
            var web = new Web { Broker = await Broker.StartAsync(provider), Mwl = env["ConnectionStrings__Mwl"], Entitlements = env["ConnectionStrings__Entitlements"] };
            await using var db = web.Db();
            var user = new MwlUser { Login = "anna", Name = "Anna Muster" };
            user.PasswordHash = new PasswordHasher<MwlUser>().HashPassword(user, "old-secret");
            db.Users.Add(user);
            db.Clients.Add(new MwlClient { Id = "app", Name = "Die App", Secret = "app-secret", Uri = "http://127.0.0.1:9/app", Scopes = [new() { Name = "openid" }, new() { Name = "api" }] });
            db.Clients.Add(new MwlClient { Id = "noopenid", Secret = "s2", Scopes = [new() { Name = "api" }] });
            await db.SaveChangesAsync();
            db.ChangeTokens.Add(new MwlChangeToken { Token = "tok-1", UserId = user.Id, ReturnUrl = ReturnUrl, Expires = DateTimeOffset.UtcNow.AddHours(1) });
            db.ChangeTokens.Add(new MwlChangeToken { Token = "tok-old", UserId = user.Id, ReturnUrl = ReturnUrl, Expires = DateTimeOffset.UtcNow.AddHours(-1) });
            await db.SaveChangesAsync();
            return web;
        }
        finally
        {
            foreach (var k in env.Keys) Environment.SetEnvironmentVariable(k, null);
        }
    }

    static FormUrlEncodedContent Form(params (string Key, string Value)[] fields) =>
        new(fields.Select(f => KeyValuePair.Create(f.Key, f.Value)));

    static bool PasswordIs(MwlUser user, string password) =>
        new PasswordHasher<MwlUser>().VerifyHashedPassword(user, user.PasswordHash!, password) != PasswordVerificationResult.Failed;

    // ---- password reset ------------------------------------------------------------------------------------

    [Fact]
    public async Task Password_reset_sets_the_new_password_and_uses_up_the_token()
    {
        await using var web = await StartAsync();
        var http = web.Broker.Http;

        var form = await http.GetAsync($"/Password/NewPassword?token=tok-1&returnUrl={Uri.EscapeDataString(ReturnUrl)}");
        Assert.Equal(HttpStatusCode.OK, form.StatusCode);
        var html = await form.Content.ReadAsStringAsync();
        foreach (var part in new[] { "action=\"/Password/NewPassword\"", "name=\"Token\" type=\"hidden\" value=\"tok-1\"", $"name=\"ReturnUrl\" type=\"hidden\" value=\"{ReturnUrl}\"", "name=\"RepeatPassword\" type=\"password\"" })
            Assert.Contains(part, html);

        var post = await http.PostAsync("/Password/NewPassword", Form(("Token", "tok-1"), ("ReturnUrl", ReturnUrl), ("NewPassword", "new-secret"), ("RepeatPassword", "new-secret")));
        Assert.Equal(HttpStatusCode.Redirect, post.StatusCode);
        Assert.Equal(ReturnUrl, post.Headers.Location!.OriginalString);

        await using var db = web.Db();
        Assert.True(PasswordIs(await db.Users.SingleAsync(), "new-secret"));
        Assert.Null(await db.ChangeTokens.FindAsync("tok-1"));

        var again = await http.PostAsync("/Password/NewPassword", Form(("Token", "tok-1"), ("ReturnUrl", ReturnUrl), ("NewPassword", "x"), ("RepeatPassword", "x")));
        Assert.Contains("Ungültiger Link", await again.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task Password_reset_refuses_bad_tokens_pairs_and_mismatched_passwords()
    {
        await using var web = await StartAsync();
        var http = web.Broker.Http;

        // unknown and expired tokens: the InvalidResetParameters view with 404, linking back to returnUrl
        foreach (var token in new[] { "nope", "tok-old" })
        {
            var page = await http.GetAsync($"/Password/NewPassword?token={token}&returnUrl={Uri.EscapeDataString(ReturnUrl)}");
            Assert.Equal(HttpStatusCode.NotFound, page.StatusCode);
            var html = await page.Content.ReadAsStringAsync();
            Assert.Contains("Ungültiger Link", html);
            Assert.Contains($"href=\"{ReturnUrl}\"", html);
        }

        // the token with another returnUrl is not its pair; missing returnUrl is refused before the store is asked
        Assert.Contains("Ungültiger Link", await (await http.PostAsync("/Password/NewPassword",
            Form(("Token", "tok-1"), ("ReturnUrl", "http://127.0.0.1:9/evil"), ("NewPassword", "a"), ("RepeatPassword", "a")))).Content.ReadAsStringAsync());
        Assert.Contains("Ungültiger Link", await (await http.PostAsync("/Password/NewPassword",
            Form(("Token", "tok-1"), ("NewPassword", "a"), ("RepeatPassword", "a")))).Content.ReadAsStringAsync());

        // passwords that differ show the form again with the message, change nothing and keep the token
        var mismatch = await http.PostAsync("/Cp/NewPassword", Form(("Token", "tok-1"), ("ReturnUrl", ReturnUrl), ("NewPassword", "a1"), ("RepeatPassword", "a2")));
        var again = WebUtility.HtmlDecode(await mismatch.Content.ReadAsStringAsync());
        Assert.Equal(HttpStatusCode.OK, mismatch.StatusCode);
        Assert.Contains("<li>Die angegebenen Passwörter stimmen nicht überein.</li>", again);
        Assert.Contains("action=\"/Cp/NewPassword\"", again);
        await using var db = web.Db();
        Assert.True(PasswordIs(await db.Users.SingleAsync(), "old-secret"));
        Assert.NotNull(await db.ChangeTokens.FindAsync("tok-1"));
    }

    [Fact]
    public async Task Error_pages_of_both_controllers_render()
    {
        await using var web = await StartAsync();
        foreach (var controller in new[] { "Password", "Cp" })
        {
            var invalid = await web.Broker.Http.GetAsync($"/{controller}/InvalidToken");
            Assert.Equal(HttpStatusCode.OK, invalid.StatusCode);
            Assert.Contains("Ungültiger Token", await invalid.Content.ReadAsStringAsync());
            var parameters = await web.Broker.Http.GetAsync($"/{controller}/InvalidResetParameters");
            Assert.Contains("Ungültiger Link", await parameters.Content.ReadAsStringAsync());
        }
    }

    // ---- QuickAuth -------------------------------------------------------------------------------------------

    [Fact]
    public async Task QuickAuth_client_credentials_give_a_bearer_token_with_the_client_scopes()
    {
        await using var web = await StartAsync();
        var response = await web.Broker.Http.PostAsync("/QuickAuth/Client", Form(("client_id", "app"), ("client_secret", "app-secret")));
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        var body = JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
        Assert.Equal("Bearer", body.GetProperty("token_type").GetString());
        Assert.Equal(3600, body.GetProperty("expires_in").GetInt32());
        var jwt = new JsonWebToken(body.GetProperty("access_token").GetString());
        Assert.Equal("app", jwt.GetClaim("client_id").Value);
        Assert.Equal(["openid", "api"], jwt.Claims.Where(c => c.Type == "scope").Select(c => c.Value));
        Assert.True(jwt.TryGetClaim("jti", out _));
    }

    [Fact]
    public async Task QuickAuth_client_is_refused_without_credentials_with_a_wrong_secret_or_without_openid()
    {
        await using var web = await StartAsync();
        var http = web.Broker.Http;
        Assert.Equal(HttpStatusCode.BadRequest, (await http.PostAsync("/QuickAuth/Client", Form(("client_id", "app")))).StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, (await http.PostAsync("/QuickAuth/Client", Form(("client_id", "app"), ("client_secret", "wrong")))).StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, (await http.PostAsync("/QuickAuth/Client", Form(("client_id", "ghost"), ("client_secret", "x")))).StatusCode);
        Assert.Equal(HttpStatusCode.Forbidden, (await http.PostAsync("/QuickAuth/Client", Form(("client_id", "noopenid"), ("client_secret", "s2")))).StatusCode);
    }

    [Fact]
    public async Task QuickAuth_token_is_issued_to_the_user_and_refused_for_a_wrong_password()
    {
        await using var web = await StartAsync();
        var ok = await web.Broker.Http.PostAsync("/QuickAuth/Token", Form(("username", "anna"), ("password", "old-secret")));
        Assert.Equal(HttpStatusCode.OK, ok.StatusCode);
        var jwt = new JsonWebToken(JsonDocument.Parse(await ok.Content.ReadAsStringAsync()).RootElement.GetProperty("access_token").GetString());
        Assert.Equal("anna", jwt.GetClaim("name").Value);

        Assert.Equal(HttpStatusCode.Unauthorized, (await web.Broker.Http.PostAsync("/QuickAuth/Token", Form(("username", "anna"), ("password", "bad")))).StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, (await web.Broker.Http.PostAsync("/QuickAuth/Token", Form(("username", "nobody"), ("password", "old-secret")))).StatusCode);
    }

    [Fact]
    public async Task QuickAuth_reserve_is_refused_past_the_reservations_a_user_holds()
    {
        await using var web = await StartAsync();
        var credentials = Form(("username", "anna"), ("password", "old-secret"));
        Assert.Equal(HttpStatusCode.OK, (await web.Broker.Http.PostAsync("/QuickAuth/Reserve", credentials)).StatusCode);

        await using (var db = web.Db())
        {
            var id = (await db.Users.SingleAsync()).Id;
            db.Reservations.AddRange(new MwlReservation { UserId = id }, new MwlReservation { UserId = id }, new MwlReservation { UserId = id });
            await db.SaveChangesAsync();
        }
        Assert.Equal(HttpStatusCode.BadRequest, (await web.Broker.Http.PostAsync("/QuickAuth/Reserve", Form(("username", "anna"), ("password", "old-secret")))).StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, (await web.Broker.Http.PostAsync("/QuickAuth/Reserve", Form(("username", "anna"), ("password", "bad")))).StatusCode);
    }

    // ---- entitlements /userinfo ----------------------------------------------------------------------------

    [Fact]
    public async Task Userinfo_answers_a_known_subject_and_refuses_anonymous_and_unknown_ones()
    {
        await using var web = await StartAsync();
        var token = await ProviderTokens.GetAsync(provider.Authority, "openid");
        HttpRequestMessage request() => new(HttpMethod.Get, "/userinfo") { Headers = { Authorization = new AuthenticationHeaderValue("Bearer", token) } };

        Assert.Equal(HttpStatusCode.Unauthorized, (await web.Broker.Http.GetAsync("/userinfo")).StatusCode);
        Assert.Equal(HttpStatusCode.InternalServerError, (await web.Broker.Http.SendAsync(request())).StatusCode);   // subject not in the database

        await using (var users = web.Users())
        {
            users.Users.Add(new() { Id = "u-1", VendorUserId = "demo-user" });
            await users.SaveChangesAsync();
        }
        Assert.Equal(HttpStatusCode.OK, (await web.Broker.Http.SendAsync(request())).StatusCode);
    }

    // ---- HTTPS enforcement -----------------------------------------------------------------------------------

    [Fact]
    public async Task EnforceHttps_refuses_plain_http_on_the_identity_web_only()
    {
        await using var web = await StartAsync(new() { ["EnforceHTTPS"] = "true" });
        Assert.Equal(HttpStatusCode.Forbidden, (await web.Broker.Http.GetAsync("/Cp/InvalidToken")).StatusCode);
        Assert.Equal(HttpStatusCode.Forbidden, (await web.Broker.Http.PostAsync("/QuickAuth/Client", Form(("client_id", "app"), ("client_secret", "app-secret")))).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await web.Broker.Http.GetAsync("/api/status")).StatusCode);
    }

    // ---- code sign-in page -----------------------------------------------------------------------------------

    [Fact]
    public async Task Login_page_is_served_with_the_code_form_in_the_centred_card()
    {
        await using var web = await StartAsync();

        var reply = await web.Broker.Http.GetAsync("/Account/Login?returnUrl=%2Fapp");
        var html = await reply.Content.ReadAsStringAsync();

        Assert.Equal(HttpStatusCode.OK, reply.StatusCode);
        Assert.Contains("<div class=\"card p-3\"", html);
        Assert.Contains("Enter the code given to you by your administrator.", html);
        Assert.Contains("placeholder=\"Code\"", html);
    }
}
