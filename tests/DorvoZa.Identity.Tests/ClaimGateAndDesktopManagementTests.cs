using System.Net;
using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using DorvoZa.Identity.Core;
using DorvoZa.Identity.Core.Security;
using DorvoZa.Identity.DesktopApp;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.Identity.Tests;

/// <summary>
/// The desktop management routes with the multi-user JWT check and the claim gate on their branch of the
/// running broker, and the claim/ID-token helpers through their public calls.
/// </summary>
[Collection("broker")]
public class ClaimGateAndDesktopManagementTests(ProviderFixture provider)
{
    /// <summary>Plays Central-Identity on 127.0.0.1: password login issuing JWT-shaped tokens, verify, change-password.</summary>
    sealed class CentralIdentity : IDisposable
    {
        readonly LocalHttpServer _server;
        readonly Dictionary<string, (string Password, bool Admin)> _users = new()
        {
            ["admin@example.test"] = ("admin-pw", true),
            ["user@example.test"] = ("user-pw", false),
        };
        readonly HashSet<string> _issued = [];
        public string Url => _server.Url.TrimEnd('/');

        public CentralIdentity() => _server = new LocalHttpServer((ctx, body) =>
        {
            var json = JsonDocument.Parse(body).RootElement;
            string Field(string name) => json.EnumerateObject().FirstOrDefault(p => p.NameEquals(name) || p.Name.Equals(name, StringComparison.OrdinalIgnoreCase)).Value.GetString() ?? "";
            var (status, reply) = Handle(ctx.Request.Url!.AbsolutePath, Field);
            return LocalHttpServer.Reply(ctx, status, reply);
        });

        (int, object) Handle(string path, Func<string, string> field)
        {
            lock (_issued)
            {
                switch (path)
                {
                    case "/api/auth/login" when _users.TryGetValue(field("email"), out var u) && u.Password == field("password"):
                        var token = Token(field("email"), u.Admin);
                        _issued.Add(token);
                        return (200, new { success = true, token, id = field("email"), isAdmin = u.Admin });
                    case "/api/auth/login":
                        return (401, new { success = false });
                    case "/api/auth/verify":
                        return _issued.Contains(field("token")) ? (200, new { success = true }) : (401, new { success = false, message = "unknown token" });
                    case "/api/auth/change-password" when _users.TryGetValue(field("email"), out var u) && u.Password == field("currentPassword"):
                        _users[field("email")] = (field("newPassword"), u.Admin);
                        return (200, new { success = true });
                    case "/api/auth/change-password":
                        return (400, new { success = false, message = "current password is wrong", errorCode = "ERR_BAD_PASSWORD" });
                    default:
                        return (404, new { });
                }
            }
        }

        public static string Token(string email, bool admin) =>
            $"{B64("{\"alg\":\"HS256\",\"typ\":\"JWT\"}")}.{B64(JsonSerializer.Serialize(new { sub = email, email, is_admin = admin, account_ref = "acct-" + email, instance_ref = "inst-1" }))}.{Base64UrlEncoder.Encode(RandomNumberGenerator.GetBytes(32))}";

        static string B64(string s) => Base64UrlEncoder.Encode(s);

        public void Dispose() => _server.Dispose();
    }

    /// <summary>Starts the broker pointed (by its CentralIdentityUrl setting) at <paramref name="central"/>, with an apps/_apps.json gate.</summary>
    async Task<Broker> StartBrokerAsync(CentralIdentity central)
    {
        var apps = Path.Combine(Path.GetDirectoryName(Paths.Dll(".", "DorvoZa.Identity.dll"))!, "apps");
        Directory.CreateDirectory(apps);
        File.WriteAllText(Path.Combine(apps, "_apps.json"), """
            [ { "name": "desk-admin", "path": "/api/auth/change-password",
                "claimRequirements": [ { "claimType": "is_admin", "requiredValue": "true" } ] } ]
            """);
        Environment.SetEnvironmentVariable("CentralIdentityUrl", central.Url);
        try { return await Broker.StartAsync(provider); }
        finally
        {
            Environment.SetEnvironmentVariable("CentralIdentityUrl", null);
        }
    }

    static void RemoveGate() =>
        File.Delete(Path.Combine(Path.GetDirectoryName(Paths.Dll(".", "DorvoZa.Identity.dll"))!, "apps", "_apps.json"));

    static async Task<JsonElement> Json(HttpResponseMessage response) =>
        JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;

    [Fact]
    public async Task Login_route_signs_in_through_central_identity_and_answers_cross_origin_callers()
    {
        using var central = new CentralIdentity();
        try
        {
            await using var broker = await StartBrokerAsync(central);

            var ok = await broker.Http.PostAsJsonAsync("/api/auth/login", new { Email = "admin@example.test", Password = "admin-pw" });
            var wrong = await broker.Http.PostAsJsonAsync("/api/auth/login", new { Email = "admin@example.test", Password = "nope" });
            var missing = await broker.Http.PostAsJsonAsync("/api/auth/login", new { Email = "admin@example.test" });
            using var preflight = new HttpRequestMessage(HttpMethod.Options, "/api/auth/login")
            {
                Headers = { { "Origin", "http://desk.example" }, { "Access-Control-Request-Method", "POST" }, { "Access-Control-Request-Headers", "content-type" } },
            };
            var cors = await broker.Http.SendAsync(preflight);

            var body = await Json(ok);
            Assert.Equal(HttpStatusCode.OK, ok.StatusCode);
            Assert.True(body.GetProperty("success").GetBoolean());
            Assert.True(body.GetProperty("isAdmin").GetBoolean());
            Assert.Equal("admin@example.test", body.GetProperty("id").GetString());
            Assert.Equal(2, body.GetProperty("token").GetString()!.Count(c => c == '.'));
            Assert.Equal("nosniff", ok.Headers.GetValues("X-Content-Type-Options").First());
            Assert.Equal(HttpStatusCode.BadRequest, wrong.StatusCode);
            Assert.Equal("ERR_INVALID_CREDENTIALS", (await Json(wrong)).GetProperty("errorCode").GetString());
            Assert.Equal("ERR_EMAIL_056", (await Json(missing)).GetProperty("errorCode").GetString());
            Assert.Equal("*", cors.Headers.GetValues("Access-Control-Allow-Origin").Single());
        }
        finally { RemoveGate(); }
    }

    [Fact]
    public async Task Change_password_needs_a_central_identity_verified_token_carrying_the_required_claims()
    {
        using var central = new CentralIdentity();
        try
        {
            await using var broker = await StartBrokerAsync(central);
            async Task<string> LoginAsync(string email, string password) =>
                (await Json(await broker.Http.PostAsJsonAsync("/api/auth/login", new { Email = email, Password = password }))).GetProperty("token").GetString()!;
            Task<HttpResponseMessage> ChangeAsync(string? token, string header, string current, string next)
            {
                var request = new HttpRequestMessage(HttpMethod.Post, "/api/auth/change-password")
                {
                    Content = JsonContent.Create(new { Email = "admin@example.test", CurrentPassword = current, NewPassword = next }),
                };
                if (token is not null) request.Headers.Add(header, header == "Authorization" ? "Bearer " + token : token);
                return broker.Http.SendAsync(request);
            }
            var admin = await LoginAsync("admin@example.test", "admin-pw");
            var user = await LoginAsync("user@example.test", "user-pw");
            var forged = CentralIdentity.Token("admin@example.test", true);

            var changed = await ChangeAsync(admin, "Authorization", "admin-pw", "admin-pw2");
            var viaPipeHeader = await ChangeAsync(admin, "X-WeldaNex-Auth-Token-Pipe", "admin-pw2", "admin-pw3");
            var notAdmin = await ChangeAsync(user, "X-WeldaNex-Auth-Token", "admin-pw3", "x");
            var notVerified = await ChangeAsync(forged, "Authorization", "admin-pw3", "x");
            var noToken = await ChangeAsync(null, "", "admin-pw3", "x");
            var badCurrent = await ChangeAsync(admin, "Authorization", "admin-pw", "x");
            var statusWithForged = new HttpRequestMessage(HttpMethod.Get, "/api/status") { Headers = { { "Authorization", "Bearer " + forged } } };

            Assert.Equal(HttpStatusCode.OK, changed.StatusCode);
            Assert.Equal(HttpStatusCode.OK, viaPipeHeader.StatusCode);
            Assert.Equal(HttpStatusCode.Forbidden, notAdmin.StatusCode);
            Assert.Contains("is_admin", (await Json(notAdmin)).GetProperty("message").GetString());
            Assert.Equal(HttpStatusCode.Unauthorized, notVerified.StatusCode);
            Assert.Equal(HttpStatusCode.Forbidden, noToken.StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, badCurrent.StatusCode);
            Assert.Equal("ERR_BAD_PASSWORD", (await Json(badCurrent)).GetProperty("errorCode").GetString());
            Assert.Equal(HttpStatusCode.OK, (await broker.Http.SendAsync(statusWithForged)).StatusCode);   // the gate is on /api/auth only
        }
        finally { RemoveGate(); }
    }

    // ---------- library parts ----------

    [Fact]
    public async Task DesktopAuthService_reports_an_unreachable_central_identity_as_a_network_error()
    {
        var service = new DesktopAuthService(new HttpClient(), $"http://127.0.0.1:{Paths.FreePort()}");

        var login = await service.LoginAsync(new DesktopLoginRequest("a@b", "pw"));
        var change = await service.ChangePasswordAsync(new DesktopChangePasswordRequest("a@b", "pw", "pw2"));

        Assert.Equal((false, "ERR_NETWORK"), (login.Success, login.ErrorCode));
        Assert.Equal((false, "ERR_NETWORK"), (change.Success, change.ErrorCode));
        Assert.False(await service.VerifyTokenAsync("a.b.c"));
    }

    [Fact]
    public async Task DesktopAuthService_verifies_tokens_with_central_identity()
    {
        using var central = new CentralIdentity();
        var service = new DesktopAuthService(new HttpClient(), central.Url);

        var login = await service.LoginAsync(new DesktopLoginRequest("user@example.test", "user-pw"));

        Assert.True(await service.VerifyTokenAsync(login.Token!));
        Assert.False(await service.VerifyTokenAsync(CentralIdentity.Token("user@example.test", false)));
    }

    [Fact]
    public void Claims_loaders_read_the_unverified_jwt_payload()
    {
        var token = CentralIdentity.Token("admin@example.test", true);
        var context = new DefaultHttpContext();
        context.Request.Headers.Authorization = "Bearer " + token;

        ClaimsLoader.LoadClaimsFromJwt(context);
        var claims = JwtClaimRequirementService.LoadClaimsFromJwt(token)!;

        Assert.Equal("admin@example.test", ClaimsLoader.GetClaim<JsonElement>(context, "email").GetString());
        Assert.True(ClaimsLoader.RequireClaim<JsonElement>(context, "is_admin").GetBoolean());
        Assert.Throws<InvalidOperationException>(() => ClaimsLoader.RequireClaim<JsonElement>(context, "role"));
        Assert.Equal("true", claims["is_admin"]);
        Assert.Equal(("acct-admin@example.test", "inst-1"), (claims["account_ref"], claims["instance_ref"]));
        var numeric = JwtClaimRequirementService.LoadClaimsFromJwt("e30." + Base64UrlEncoder.Encode("""{"id":42,"is_admin":"true"}""") + ".x")!;
        Assert.Equal(("42", "true"), (numeric["id"], numeric["is_admin"]));
        Assert.Null(JwtClaimRequirementService.LoadClaimsFromJwt("not-a-jwt"));
        Assert.Null(JwtClaimRequirementService.LoadClaimsFromJwt("a.%%%.c"));
        var basic = new DefaultHttpContext();
        basic.Request.Headers.Authorization = "Basic " + token;
        ClaimsLoader.LoadClaimsFromJwt(basic);
        Assert.Empty(basic.Items);
    }

    [Fact]
    public void AppNameResolver_names_the_app_from_the_environment_or_the_first_app_of_apps_json()
    {
        var apps = Path.Combine(AppContext.BaseDirectory, "apps");
        Directory.CreateDirectory(apps);
        File.WriteAllText(Path.Combine(apps, "_apps.json"), """{ "apps": [ { "name": "first" }, { "name": "second" } ] }""");
        try
        {
            Environment.SetEnvironmentVariable("AppName", null);
            Assert.Equal("first", AppNameResolver.Resolve());
            Assert.Equal("first", AppNameResolver.ResolveApp()!.Name);
            Environment.SetEnvironmentVariable("AppName", "second");
            Assert.Equal("second", AppNameResolver.ResolveApp()!.Name);
            Environment.SetEnvironmentVariable("AppName", "third");
            Assert.Null(AppNameResolver.ResolveApp());
        }
        finally
        {
            Environment.SetEnvironmentVariable("AppName", null);
            Directory.Delete(apps, true);
        }
    }

    [Fact]
    public async Task JwtHelper_validates_an_id_token_against_the_issuers_discovery_keys()
    {
        using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        var verifier = Base64UrlEncoder.Encode(RandomNumberGenerator.GetBytes(32));
        var challenge = Base64UrlEncoder.Encode(SHA256.HashData(Encoding.ASCII.GetBytes(verifier)));
        const string redirect = "http://127.0.0.1:1/cb";
        var authorize = await http.GetAsync($"{provider.Authority}/authorize?response_type=code&client_id=desk&redirect_uri={Uri.EscapeDataString(redirect)}&code_challenge={challenge}&code_challenge_method=S256&scope=openid");
        var tokens = JsonDocument.Parse(await (await http.PostAsync($"{provider.Authority}/token", new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["grant_type"] = "authorization_code", ["client_id"] = "desk", ["redirect_uri"] = redirect, ["code_verifier"] = verifier,
            ["code"] = QueryHelpers.ParseQuery(authorize.Headers.Location!.Query)["code"].ToString(),
        }))).Content.ReadAsStringAsync()).RootElement;
        var idToken = tokens.GetProperty("id_token").GetString()!;

        var valid = JwtHelper.ValidateIdentityToken(idToken, provider.Authority, "desk");

        Assert.True(valid.IsValid);
        Assert.Equal("demo-user", valid.ClaimsPrincipal!.FindFirst("sub")!.Value);
        Assert.False(JwtHelper.ValidateIdentityToken(idToken, provider.Authority, "other").IsValid);
        var forged = CentralIdentity.Token("x", true);
        Assert.False(JwtHelper.ValidateIdentityToken(forged, provider.Authority, "desk").IsValid);
        Assert.False(JwtHelper.ValidateIdentityToken("garbage", provider.Authority, "desk").IsValid);
    }
}
