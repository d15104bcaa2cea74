using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Data.Sqlite;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.Identity.Tests;

/// <summary>
/// The broker with the game-addon account server's outside services on this machine: every OAuth sign-in service
/// (Battle.net, Google, Discord, Blizzard) is the provider stand-in, and Steam's OpenID 2.0 endpoint is a listener
/// that confirms an assertion only when its signature field is "good".
/// </summary>
public sealed class GameAddonFixture : IAsyncLifetime
{
    public const string Frontend = "http://127.0.0.1:5999/app";
    public ProviderFixture Provider { get; } = new();
    internal Broker Broker { get; private set; } = null!;
    readonly LocalHttpServer _steam = new(async (ctx, body) =>
    {
        var form = QueryHelpers.ParseQuery(body);
        var valid = ctx.Request.Url!.AbsolutePath == "/openid/login"
            && form["openid.mode"] == "check_authentication" && form["openid.sig"] == "good";
        var reply = Encoding.UTF8.GetBytes($"ns:http://specs.openid.net/auth/2.0\nis_valid:{(valid ? "true" : "false")}\n");
        await ctx.Response.OutputStream.WriteAsync(reply);
    });
    public string SteamEndpoint => _steam.Url + "openid/login";

    public async Task InitializeAsync()
    {
        await Provider.InitializeAsync();
        var env = new Dictionary<string, string>
        {
            ["GameAddon__SigningKey"] = "game-addon-test-signing-key",
            ["GameAddon__HostKey"] = "game-addon-test-host-key",
            ["GameAddon__FrontendUrls__0"] = Frontend,
            ["GameAddon__SteamOpenIdEndpoint"] = SteamEndpoint,
        };
        foreach (var provider in new[] { "BattleNet", "Google", "Discord", "Blizzard" })
        {
            env[$"GameAddon__{provider}__ClientId"] = "game-addon";
            env[$"GameAddon__{provider}__AuthorizationEndpoint"] = Provider.Authority + "/authorize";
            env[$"GameAddon__{provider}__TokenEndpoint"] = Provider.Authority + "/token";
            env[$"GameAddon__{provider}__UserInfoEndpoint"] = Provider.Authority + "/userinfo";
        }
        foreach (var (k, v) in env) Environment.SetEnvironmentVariable(k, v);
        try { Broker = await Broker.StartAsync(Provider); }
        finally { foreach (var k in env.Keys) Environment.SetEnvironmentVariable(k, null); }
    }

    public async Task DisposeAsync()
    {
        if (Broker is not null) await Broker.DisposeAsync();
        await Provider.DisposeAsync();
        _steam.Dispose();
    }
}

/// <summary>The game-addon account server (Auth, Tuner and Mail controllers under /Server) through the running broker.</summary>
[Collection("broker")]
public sealed class GameAddonAccountServerTests(GameAddonFixture fx) : IClassFixture<GameAddonFixture>
{
    HttpClient Http => fx.Broker.Http;
    string Db => $"Data Source={Path.Combine(fx.Broker.OutDir, "game-addon.db")};Pooling=False";

    record Session(string AccessToken, string RefreshToken);

    /// <summary>Starts a login at the route, lets the provider stand-in sign in, follows it back; the identifierKey.</summary>
    async Task<string> SignInAsync(string loginRoute)
    {
        var login = await Http.GetAsync(loginRoute);
        Assert.Equal(HttpStatusCode.Redirect, login.StatusCode);
        Assert.StartsWith(fx.Provider.Authority + "/authorize", login.Headers.Location!.ToString());
        Assert.Contains("code_challenge_method=S256", login.Headers.Location!.Query);

        using var browser = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        var provider = await browser.GetAsync(login.Headers.Location);
        Assert.Equal(HttpStatusCode.Redirect, provider.StatusCode);
        var callback = await Http.GetAsync(provider.Headers.Location!.PathAndQuery);
        Assert.Equal(HttpStatusCode.Redirect, callback.StatusCode);
        var back = callback.Headers.Location!.ToString();
        Assert.StartsWith(GameAddonFixture.Frontend + "/loginsuccess?identifierKey=", back);
        return QueryHelpers.ParseQuery(new Uri(back).Query)["identifierKey"]!;
    }

    async Task<HttpResponseMessage> CompleteLoginAsync(string key) =>
        await Http.PostAsJsonAsync("/Server/Auth/CompleteLogin", key);

    async Task<Session> SessionAsync(string loginRoute)
    {
        var response = await CompleteLoginAsync(await SignInAsync(loginRoute));
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return (await response.Content.ReadFromJsonAsync<Session>(JsonSerializerOptions.Web))!;
    }

    async Task<Session> RefreshAsync(Session s)
    {
        var response = await Http.PostAsJsonAsync("/Server/Auth/RefreshSession", s);
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return (await response.Content.ReadFromJsonAsync<Session>(JsonSerializerOptions.Web))!;
    }

    static HttpRequestMessage As(Session? s, HttpMethod method, string path, object? body = null)
    {
        var request = new HttpRequestMessage(method, path);
        if (s is not null) request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", s.AccessToken);
        if (body is not null) request.Content = JsonContent.Create(body);
        return request;
    }

    static string Uid(Session s) => new JsonWebToken(s.AccessToken).GetClaim("uid").Value;

    void Sql(string sql, params (string, object)[] args)
    {
        using var connection = new SqliteConnection(Db);
        connection.Open();
        using var command = connection.CreateCommand();
        command.CommandText = sql;
        foreach (var (name, value) in args) command.Parameters.AddWithValue(name, value);
        command.ExecuteNonQuery();
    }

    // ---- logins ----

    [Fact]
    public async Task Battle_net_login_hands_its_session_out_once()
    {
        var key = await SignInAsync("/Server/Auth/Login?returnUrl=" + Uri.EscapeDataString(GameAddonFixture.Frontend + "/x"));
        var first = await CompleteLoginAsync(key);
        Assert.Equal(HttpStatusCode.OK, first.StatusCode);
        var session = (await first.Content.ReadFromJsonAsync<Session>(JsonSerializerOptions.Web))!;
        var token = new JsonWebToken(session.AccessToken);
        Assert.Equal("BattleNet", token.GetClaim("source").Value);
        Assert.Contains(token.Claims, c => c.Type == "role" && c.Value == "User");

        Assert.Equal(HttpStatusCode.Unauthorized, (await CompleteLoginAsync(key)).StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, (await CompleteLoginAsync("no-such-key")).StatusCode);
    }

    [Theory]
    [InlineData("Google")]
    [InlineData("Discord")]
    public async Task Google_and_discord_logins_go_back_to_the_front_end(string source)
    {
        var session = await SessionAsync($"/Server/Auth/{source}Login");
        Assert.Equal(source, new JsonWebToken(session.AccessToken).GetClaim("source").Value);
    }

    [Fact]
    public async Task A_callback_with_an_unknown_state_or_a_foreign_code_is_refused()
    {
        // The provider never saw this state; the server has no pending login for it.
        var unknown = await Http.GetAsync("/Server/Auth/Callback?code=abc&state=forged");
        Assert.Equal(HttpStatusCode.BadRequest, unknown.StatusCode);
        Assert.Equal(400, (await unknown.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("statusCode").GetInt32());

        // A real state, but the code is not one the provider gave out: the exchange is refused, and the state is used up.
        var login = await Http.GetAsync("/Server/Auth/DiscordLogin");
        var state = QueryHelpers.ParseQuery(login.Headers.Location!.Query)["state"];
        var forged = await Http.GetAsync($"/Server/Auth/DiscordCallback?code=forged&state={state}");
        Assert.NotEqual(HttpStatusCode.Redirect, forged.StatusCode);
    }

    [Fact]
    public async Task Steam_login_is_checked_with_steam()
    {
        async Task<HttpResponseMessage> SteamCallback(string sig)
        {
            var login = await Http.GetAsync("/Server/Auth/SteamLogin");
            Assert.Equal(HttpStatusCode.Redirect, login.StatusCode);
            Assert.StartsWith(fx.SteamEndpoint, login.Headers.Location!.ToString());
            var returnTo = QueryHelpers.ParseQuery(login.Headers.Location!.Query)["openid.return_to"].ToString();
            var claimed = "https://steamcommunity.com/openid/id/76561198000000001";
            var back = QueryHelpers.AddQueryString(returnTo, new Dictionary<string, string?>
            {
                ["openid.ns"] = "http://specs.openid.net/auth/2.0", ["openid.mode"] = "id_res",
                ["openid.claimed_id"] = claimed, ["openid.identity"] = claimed, ["openid.return_to"] = returnTo,
                ["openid.signed"] = "signed,op_endpoint,claimed_id,identity,return_to", ["openid.sig"] = sig,
            });
            return await Http.GetAsync(new Uri(back).PathAndQuery);
        }

        var good = await SteamCallback("good");
        Assert.Equal(HttpStatusCode.Redirect, good.StatusCode);
        var key = QueryHelpers.ParseQuery(good.Headers.Location!.Query)["identifierKey"].ToString();
        Assert.Equal(HttpStatusCode.OK, (await CompleteLoginAsync(key)).StatusCode);

        Assert.NotEqual(HttpStatusCode.Redirect, (await SteamCallback("bad")).StatusCode);
    }

    [Fact]
    public async Task Blizzard_login_needs_a_known_battle_tag_and_is_offered_to_the_wow_addon()
    {
        // No account has the provider's battle tag yet: the login goes back with an error.
        await SessionAsync("/Server/Auth/Login");
        Sql("UPDATE Users SET BattleTag = NULL");
        var login = await Http.GetAsync("/Server/Auth/BlizzardLogin");
        using var browser = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        var callback = await Http.GetAsync((await browser.GetAsync(login.Headers.Location)).Headers.Location!.PathAndQuery);
        Assert.EndsWith("/loginsuccess?error=User not found", Uri.UnescapeDataString(callback.Headers.Location!.ToString()));

        // A Battle.net login links the battle tag; then the Blizzard login finds the account.
        await SessionAsync("/Server/Auth/Login");
        var key = await SignInAsync("/Server/Auth/BlizzardLogin");

        var wow = JsonDocument.Parse(await Http.GetStringAsync("/Server/Auth/WowSessions")).RootElement.GetProperty("wowSessions");
        var serverToken = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(key)));
        Assert.Contains(wow.EnumerateArray(), w => w.GetProperty("serverToken").GetString() == serverToken
            && w.GetProperty("clientToken").GetString() == "demo-user");
        Assert.DoesNotContain(key, wow.GetRawText());

        var done = await Http.PostAsync($"/Server/Auth/CompleteWoWLogin?token={Uri.EscapeDataString(key)}", null);
        Assert.Equal(HttpStatusCode.OK, done.StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, (await Http.PostAsync($"/Server/Auth/CompleteWoWLogin?token={Uri.EscapeDataString(key)}", null)).StatusCode);
    }

    [Fact]
    public async Task Wow_login_takes_only_blizzard_logins_and_the_addon_login_takes_its_key_from_the_header()
    {
        var key = await SignInAsync("/Server/Auth/GoogleLogin");
        Assert.Equal(HttpStatusCode.Unauthorized, (await Http.PostAsync($"/Server/Auth/CompleteWoWLogin?token={Uri.EscapeDataString(key)}", null)).StatusCode);

        Assert.Equal(HttpStatusCode.Unauthorized, (await Http.PostAsync("/Server/Auth/CompleteAddonLogin", null)).StatusCode);
        var request = new HttpRequestMessage(HttpMethod.Post, "/Server/Auth/CompleteAddonLogin");
        request.Headers.Add("x-identifier-key", key);
        Assert.Equal(HttpStatusCode.OK, (await Http.SendAsync(request)).StatusCode);
    }

    // ---- sessions ----

    [Fact]
    public async Task Refresh_rotates_and_logout_revokes()
    {
        var session = await SessionAsync("/Server/Auth/GoogleLogin");
        var next = await RefreshAsync(session);
        Assert.Equal(Uid(session), Uid(next));

        // The used refresh token is gone.
        Assert.Equal(HttpStatusCode.InternalServerError, (await Http.PostAsJsonAsync("/Server/Auth/RefreshSession", session)).StatusCode);

        // An access token this server did not sign does not refresh.
        var foreign = new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
        {
            Issuer = "dorvoza-game-addon", Audience = "dorvoza-game-addon",
            Claims = new Dictionary<string, object> { ["uid"] = Uid(next) },
            SigningCredentials = new SigningCredentials(new SymmetricSecurityKey(RandomNumberGenerator.GetBytes(32)), SecurityAlgorithms.HmacSha256),
        });
        Assert.Equal(HttpStatusCode.InternalServerError,
            (await Http.PostAsJsonAsync("/Server/Auth/RefreshSession", next with { AccessToken = foreign })).StatusCode);

        Assert.Equal(HttpStatusCode.Unauthorized, (await Http.SendAsync(As(null, HttpMethod.Post, "/Server/Auth/Logout", next.RefreshToken))).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await Http.SendAsync(As(next, HttpMethod.Post, "/Server/Auth/Logout", next.RefreshToken))).StatusCode);
        Assert.Equal(HttpStatusCode.InternalServerError, (await Http.PostAsJsonAsync("/Server/Auth/RefreshSession", next)).StatusCode);
    }

    [Fact]
    public async Task ValidateJwt_gives_the_claims_destination_and_source_of_a_login()
    {
        var destination = GameAddonFixture.Frontend + "/from-validate";
        var session = await SessionAsync("/Server/Auth/GoogleLogin?returnUrl=" + Uri.EscapeDataString(destination));
        var request = As(null, HttpMethod.Post, "/Server/Auth/ValidateJwt", session.AccessToken);
        request.Headers.Add("x-refresh-token", session.RefreshToken);
        var response = await Http.SendAsync(request);
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        var token = JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
        Assert.Equal(destination, token.GetProperty("destinationUri").GetString());
        Assert.Equal(session.RefreshToken, token.GetProperty("refreshToken").GetString());
        Assert.Equal(1, token.GetProperty("source").GetInt32());   // LoginSource.Google
        Assert.Contains(token.GetProperty("claims").EnumerateArray(), c => c.GetProperty("type").GetString() == "uid"
            && c.GetProperty("value").GetString() == Uid(session));

        var forged = await Http.PostAsJsonAsync("/Server/Auth/ValidateJwt", session.AccessToken[..^4] + "AAAA");
        Assert.Equal(HttpStatusCode.Unauthorized, forged.StatusCode);

        // A login that named no destination has the front end it went back to.
        var discord = await SessionAsync("/Server/Auth/DiscordLogin");
        var plain = await Http.PostAsJsonAsync("/Server/Auth/ValidateJwt", discord.AccessToken);
        Assert.Equal(HttpStatusCode.OK, plain.StatusCode);
        Assert.Equal(GameAddonFixture.Frontend, (await plain.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("destinationUri").GetString());
    }

    // ---- usernames ----

    [Fact]
    public async Task Usernames_are_checked_for_form_and_owner_and_licence_names_need_a_licence()
    {
        var mine = await SessionAsync("/Server/Auth/DiscordLogin");
        Sql("DELETE FROM Connections WHERE UserId = $u", ("$u", Uid(mine)));   // the next Discord login makes a new account
        var other = await SessionAsync("/Server/Auth/DiscordLogin");
        var name = "Tuner" + Random.Shared.Next(100000);

        Assert.Equal(HttpStatusCode.Unauthorized, (await Http.GetAsync($"/Server/Auth/CheckUsername?username={name}")).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await Http.SendAsync(As(mine, HttpMethod.Get, $"/Server/Auth/CheckUsername?username={name}"))).StatusCode);
        Assert.Equal(HttpStatusCode.Conflict, (await Http.SendAsync(As(mine, HttpMethod.Get, "/Server/Auth/CheckUsername?username=no spaces!"))).StatusCode);

        var update = await Http.SendAsync(As(mine, HttpMethod.Post, "/Server/Auth/UpdateUsername",
            new { userId = Uid(mine), username = name, activeLicenses = Array.Empty<int>() }));
        Assert.Equal(HttpStatusCode.OK, update.StatusCode);
        mine = await RefreshAsync(mine);
        Assert.Equal(name, new JsonWebToken(mine.AccessToken).GetClaim("username").Value);

        // Taken by mine: not for the other account, still fine for mine.
        Assert.Equal(HttpStatusCode.Conflict, (await Http.SendAsync(As(other, HttpMethod.Get, $"/Server/Auth/CheckUsername?username={name.ToUpperInvariant()}"))).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await Http.SendAsync(As(mine, HttpMethod.Get, $"/Server/Auth/CheckUsername?username={name}"))).StatusCode);

        // A name under the tuner licence (4): the account holds none, so nothing changes.
        var licensed = await Http.SendAsync(As(other, HttpMethod.Post, "/Server/Auth/UpdateUsername",
            new { userId = Uid(other), username = name + "x", activeLicenses = new[] { 4 } }));
        Assert.Equal(HttpStatusCode.OK, licensed.StatusCode);
        Assert.False(new JsonWebToken((await RefreshAsync(other)).AccessToken).TryGetClaim("username", out _));
    }

    // ---- tuner ----

    [Fact]
    public async Task Info_lists_connections_history_unique_player_ids_and_live_sessions()
    {
        await SessionAsync("/Server/Auth/Login");
        var session = await SessionAsync("/Server/Auth/Login");
        Assert.Equal(HttpStatusCode.Unauthorized, (await Http.GetAsync("/Server/Tuner/Info")).StatusCode);

        var response = await Http.SendAsync(As(session, HttpMethod.Get, "/Server/Tuner/Info"));
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        var info = JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
        Assert.Contains(info.GetProperty("connections").EnumerateArray(), c => c.GetProperty("externalId").GetString() == "demo-user");
        Assert.True(info.GetProperty("history").GetArrayLength() >= 2);
        Assert.Equal(1, info.GetProperty("blizzardIds").GetArrayLength());
        Assert.True(info.GetProperty("viewerCount").GetInt32() >= 2);
    }

    [Fact]
    public async Task Tuner_patch_rules_and_check_in_to_the_queues()
    {
        var session = await SessionAsync("/Server/Auth/GoogleLogin");
        var tunerId = "tuner-" + Guid.NewGuid().ToString("N");
        Task<HttpResponseMessage> Patch(Session s, object body) => Http.SendAsync(As(s, HttpMethod.Patch, "/Server/Tuner/Tuner", body));

        Assert.Equal(HttpStatusCode.BadRequest, (await Patch(session, new { tunerId, user = new { expectedTunersPCCount = 1 } })).StatusCode);
        Assert.Equal(HttpStatusCode.MethodNotAllowed, (await Patch(session, new { tunerId, schemaVersion = 2, envelopeSchemaVersion = 1 })).StatusCode);
        Assert.Equal(HttpStatusCode.BadRequest, (await Patch(session, new { tunerId, schemaVersion = 1, envelopeSchemaVersion = 1, user = new { expectedTunersPCCount = -1 } })).StatusCode);

        // Beyond the free limit, and throttled PCs beyond the client count, need a tuner licence nobody here holds.
        var tooMany = await Patch(session, new { tunerId, schemaVersion = 1, envelopeSchemaVersion = 1, user = new { expectedTunersPCCount = 2 } });
        Assert.Equal(HttpStatusCode.Conflict, tooMany.StatusCode);
        Assert.Equal(Uid(session), JsonDocument.Parse(await tooMany.Content.ReadAsStringAsync()).RootElement.GetProperty("value").GetString());
        Assert.Equal(HttpStatusCode.Conflict, (await Patch(session, new { tunerId, schemaVersion = 1, envelopeSchemaVersion = 1,
            user = new { expectedTunersMaxKeypressThrottleActive = 1 } })).StatusCode);

        var ok = await Patch(session, new { tunerId, schemaVersion = 1, envelopeSchemaVersion = 1,
            user = new { expectedTunersPCCount = 1, expectedTunersUI = 9 }, client = 5, usdTotal = 12.5 });
        Assert.Equal(HttpStatusCode.OK, ok.StatusCode);
        var tuner = JsonDocument.Parse(await ok.Content.ReadAsStringAsync()).RootElement;
        Assert.Equal(1, tuner.GetProperty("expectedTunersPCCount").GetInt32());
        Assert.Equal(0, tuner.GetProperty("expectedTunersUI").GetInt32());   // not the user's to set
        Assert.Equal(0, tuner.GetProperty("client").GetInt32());

        // Another account can neither patch nor check in this tuner.
        Sql("DELETE FROM Connections WHERE UserId = $u", ("$u", Uid(session)));
        var other = await SessionAsync("/Server/Auth/GoogleLogin");
        Assert.Equal(HttpStatusCode.BadRequest, (await Patch(other, new { tunerId, schemaVersion = 1, envelopeSchemaVersion = 1 })).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await Http.SendAsync(As(other, HttpMethod.Post, "/Server/Tuner/CheckIn",
            new { schemaVersion = 1, tunerId, state = "raid" }))).StatusCode);

        var queue = "queue-" + tunerId;
        Assert.Equal(HttpStatusCode.OK, (await Http.SendAsync(As(session, HttpMethod.Post, "/Server/Tuner/CheckIn",
            new { schemaVersion = 1, tunerId, state = queue }))).StatusCode);
        var queues = JsonDocument.Parse(await (await Http.SendAsync(As(session, HttpMethod.Get, "/Server/Tuner/Queues"))).Content.ReadAsStringAsync());
        Assert.Contains(queues.RootElement.GetProperty("queues").EnumerateArray(),
            q => q.GetProperty("name").GetString() == queue && q.GetProperty("checkIns").GetInt32() == 1);
    }

    // ---- mail ----

    [Fact]
    public async Task Upload_tokens_are_asked_for_by_mail_and_given_out_after_an_admin_approves()
    {
        var user = await SessionAsync("/Server/Auth/DiscordLogin");
        Sql("UPDATE Users SET Roles = 'User,Admin' WHERE Id = $u", ("$u", Uid(user)));
        var admin = await RefreshAsync(user);
        Sql("UPDATE Users SET Roles = 'User' WHERE Id = $u", ("$u", Uid(user)));
        user = await RefreshAsync(admin);
        var email = $"uploader{Random.Shared.Next(100000)}@example.org";
        Task<HttpResponseMessage> Post(Session? s, string action, object body) => Http.SendAsync(As(s, HttpMethod.Post, "/Server/Mail/" + action, body));
        async Task<JsonElement> GetToken(string address) =>
            JsonDocument.Parse(await (await Http.PostAsJsonAsync("/Server/Mail/GetProvideToken", address)).Content.ReadAsStringAsync()).RootElement;

        Assert.Equal(HttpStatusCode.BadRequest, (await Post(null, "RequestProvideToken", new { content = "not-an-address" })).StatusCode);
        Assert.Equal(400, (await GetToken(email)).GetProperty("statusCode").GetInt32());   // never asked
        Assert.Equal(HttpStatusCode.OK, (await Post(null, "RequestProvideToken", new { content = email })).StatusCode);
        Assert.Equal("", (await GetToken(email)).GetProperty("token").GetString());

        Assert.Equal(HttpStatusCode.Unauthorized, (await Post(null, "ApproveProvider", new { content = email })).StatusCode);
        Assert.Equal(HttpStatusCode.Forbidden, (await Post(user, "ApproveProvider", new { content = email })).StatusCode);
        Assert.Equal(HttpStatusCode.Accepted, (await Post(admin, "ApproveProvider", new { content = email })).StatusCode);
        var token = (await GetToken(email.ToUpperInvariant())).GetProperty("token").GetString();
        Assert.Matches("^[0-9A-F]{64}$", token);

        Assert.Equal(HttpStatusCode.Conflict, (await Post(null, "RequestProvideToken", new { content = email })).StatusCode);
        Assert.Equal(HttpStatusCode.BadRequest, (await Post(admin, "RejectProvider", new { content = email })).StatusCode);   // not waiting

        var rejected = "rejected-" + email;
        await Post(null, "RequestProvideToken", new { content = rejected });
        Assert.Equal(HttpStatusCode.Forbidden, (await Post(user, "RejectProvider", new { content = rejected })).StatusCode);
        Assert.Equal(HttpStatusCode.Accepted, (await Post(admin, "RejectProvider", new { content = rejected })).StatusCode);
        Assert.Contains("rejected", (await GetToken(rejected)).GetProperty("errorMessage").GetString());
    }
}
