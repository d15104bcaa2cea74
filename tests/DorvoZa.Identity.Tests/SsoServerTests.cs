using System.Net;
using System.Net.Http.Headers;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Tokens;
using SSOServer.Data;
using SSOServer.Data.Options;
using SSOServer.Models;
using SSOServer.Services.Implementation;

namespace DorvoZa.Identity.Tests;

/// <summary>
/// The SSOServer provider under /sso on the running broker, with applications and the signing secret set by
/// environment (SSOServer:Applications, SSOServer:Authentication:Secret), and its JWT service as a library.
/// Run under `flock /tmp/broker-8081.lock`.
/// </summary>
[Collection("broker")]
public sealed class SsoServerTests(ProviderFixture provider)
{
    const string Sso = Broker.BaseUrl + "/sso", Redirect = "http://127.0.0.1:9/cb";
    static readonly string Secret = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32));

    async Task<Broker> StartAsync()
    {
        var env = new Dictionary<string, string>
        {
            ["SSOServer__Authentication__Secret"] = Secret,
            ["SSOServer__Applications__0__Name"] = "portal", ["SSOServer__Applications__0__Secret"] = "portal-secret",
            ["SSOServer__Applications__0__Department"] = "7", ["SSOServer__Applications__0__RedirectUris__0__Uri"] = Redirect,
            ["SSOServer__Applications__0__Policy__Name"] = "staff",
            ["SSOServer__Applications__1__Name"] = "other", ["SSOServer__Applications__1__Secret"] = "other-secret",
        };
        foreach (var (k, v) in env) Environment.SetEnvironmentVariable(k, v);
        try { return await Broker.StartAsync(provider); }
        finally { foreach (var k in env.Keys) Environment.SetEnvironmentVariable(k, null); }
    }

    static AuthenticationHeaderValue Basic(string name, string secret) =>
        new("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes($"{name}:{secret}")));

    static async Task<HttpResponseMessage> AuthorizeAsync(Broker broker, string challenge, AuthenticationHeaderValue? basic, string redirect = Redirect)
    {
        var request = new HttpRequestMessage(HttpMethod.Get, QueryHelpers.AddQueryString("/sso/authorize",
            new Dictionary<string, string?> { ["redirect_uri"] = redirect, ["code_challenge"] = challenge }));
        request.Headers.Authorization = basic;
        return await broker.Http.SendAsync(request);
    }

    static async Task<HttpResponseMessage> TokenAsync(Broker broker, AuthenticationHeaderValue basic, params (string, string)[] fields)
    {
        var request = new HttpRequestMessage(HttpMethod.Post, "/sso/token") { Content = new FormUrlEncodedContent(fields.Select(f => KeyValuePair.Create(f.Item1, f.Item2))) };
        request.Headers.Authorization = basic;
        return await broker.Http.SendAsync(request);
    }

    static string Error(HttpResponseMessage response) =>
        JsonDocument.Parse(response.Content.ReadAsStringAsync().Result).RootElement.GetProperty("error").GetString()!;

    static JWTService Jwt(string secret) =>
        new(new OptionsMonitor(new AuthenticationOptions { Secret = secret }));

    sealed class OptionsMonitor(AuthenticationOptions value) : IOptionsMonitor<AuthenticationOptions>
    {
        public AuthenticationOptions CurrentValue => value;
        public AuthenticationOptions Get(string? name) => value;
        public IDisposable? OnChange(Action<AuthenticationOptions, string?> listener) => null;
    }

    [Fact]
    public async Task Code_flow_with_pkce_gives_a_token_signed_for_the_application()
    {
        await using var broker = await StartAsync();
        var verifier = WebEncoders.Base64UrlEncode(RandomNumberGenerator.GetBytes(32));
        var challenge = WebEncoders.Base64UrlEncode(SHA256.HashData(Encoding.ASCII.GetBytes(verifier)));

        var authorize = await AuthorizeAsync(broker, challenge, Basic("portal", "portal-secret"));
        Assert.Equal(HttpStatusCode.Redirect, authorize.StatusCode);
        var location = authorize.Headers.Location!;
        Assert.StartsWith(Redirect + "?", location.ToString());
        var query = QueryHelpers.ParseQuery(location.Query);
        Assert.Equal(Redirect, query["redirect_uri"].ToString());

        var token = await TokenAsync(broker, Basic("portal", "portal-secret"), ("code", query["code"]!), ("code_verifier", verifier));
        Assert.Equal(HttpStatusCode.OK, token.StatusCode);
        var body = JsonDocument.Parse(await token.Content.ReadAsStringAsync()).RootElement;
        Assert.Equal(8 * 3600, body.GetProperty("expires_in").GetInt32());
        var jwt = Jwt(Secret).VerifyJWT(body.GetProperty("access_token").GetString()!);
        Assert.Equal("portal", jwt.Claims.Single(c => c.Type == Claims.ApplicationClaim).Value);
        Assert.Equal("7", jwt.Claims.Single(c => c.Type == Claims.DepartmentClaim).Value);
        Assert.Equal("staff", jwt.Claims.Single(c => c.Type == Claims.PolicyClaim).Value);

        // the token serves as refresh token of the same application only
        var refreshed = await TokenAsync(broker, Basic("portal", "portal-secret"), ("refresh_token", body.GetProperty("access_token").GetString()!));
        Assert.Equal(HttpStatusCode.OK, refreshed.StatusCode);
        var stolen = await TokenAsync(broker, Basic("other", "other-secret"), ("refresh_token", body.GetProperty("access_token").GetString()!));
        Assert.Equal("invalid_grant", Error(stolen));
    }

    [Fact]
    public async Task Authorize_refuses_unknown_credentials_and_unregistered_redirects()
    {
        await using var broker = await StartAsync();
        var none = await AuthorizeAsync(broker, "c", null);
        Assert.Equal(HttpStatusCode.Unauthorized, none.StatusCode);
        Assert.Equal("invalid_client", Error(none));
        Assert.Equal(HttpStatusCode.Unauthorized, (await AuthorizeAsync(broker, "c", Basic("portal", "wrong"))).StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, (await AuthorizeAsync(broker, "c", new AuthenticationHeaderValue("Basic", "%%%"))).StatusCode);
        Assert.Equal(HttpStatusCode.BadRequest, (await AuthorizeAsync(broker, "c", Basic("portal", "portal-secret"), "http://127.0.0.1:9/elsewhere")).StatusCode);
        Assert.Equal(HttpStatusCode.BadRequest, (await AuthorizeAsync(broker, "c", Basic("other", "other-secret"))).StatusCode);   // no redirect URIs at all
    }

    [Fact]
    public async Task Token_refuses_a_wrong_verifier_a_reused_code_and_a_code_of_another_application()
    {
        await using var broker = await StartAsync();
        var verifier = WebEncoders.Base64UrlEncode(RandomNumberGenerator.GetBytes(32));
        var challenge = WebEncoders.Base64UrlEncode(SHA256.HashData(Encoding.ASCII.GetBytes(verifier)));
        async Task<string> Code() => QueryHelpers.ParseQuery((await AuthorizeAsync(broker, challenge, Basic("portal", "portal-secret"))).Headers.Location!.Query)["code"]!;

        var wrong = await TokenAsync(broker, Basic("portal", "portal-secret"), ("code", await Code()), ("code_verifier", "not-the-verifier"));
        Assert.Equal(HttpStatusCode.BadRequest, wrong.StatusCode);
        Assert.Equal("invalid_grant", Error(wrong));

        var code = await Code();
        Assert.Equal(HttpStatusCode.OK, (await TokenAsync(broker, Basic("portal", "portal-secret"), ("code", code), ("code_verifier", verifier))).StatusCode);
        Assert.Equal(HttpStatusCode.BadRequest, (await TokenAsync(broker, Basic("portal", "portal-secret"), ("code", code), ("code_verifier", verifier))).StatusCode);

        Assert.Equal(HttpStatusCode.BadRequest, (await TokenAsync(broker, Basic("other", "other-secret"), ("code", await Code()), ("code_verifier", verifier))).StatusCode);
        Assert.Equal(HttpStatusCode.BadRequest, (await TokenAsync(broker, Basic("portal", "portal-secret"))).StatusCode);   // no grant at all
    }

    [Fact]
    public async Task Discovery_jwks_register_and_userinfo_answer_as_published()
    {
        await using var broker = await StartAsync();
        var discovery = await broker.GetJsonAsync("/sso/.well-known/openid-configuration");
        Assert.Equal(Sso, discovery.GetProperty("issuer").GetString());
        Assert.Equal($"{Sso}/token", discovery.GetProperty("token_endpoint").GetString());
        Assert.Equal($"{Sso}/authorize", discovery.GetProperty("authorization_endpoint").GetString());
        Assert.Equal(["S256"], discovery.GetProperty("code_challenge_methods_supported").EnumerateArray().Select(x => x.GetString()));
        Assert.Equal(["query"], discovery.GetProperty("response_methods_supported").EnumerateArray().Select(x => x.GetString()));
        Assert.Equal(0, (await broker.GetJsonAsync("/sso/jwks")).GetProperty("keys").GetArrayLength());
        Assert.Equal(HttpStatusCode.BadRequest, (await broker.Http.PostAsync("/sso/register", new StringContent("{}"))).StatusCode);
        Assert.Equal(HttpStatusCode.NotImplemented, (await broker.Http.GetAsync("/sso/userinfo")).StatusCode);
    }

    [Fact]
    public async Task The_project_own_register_and_token_checks_pass()
    {
        await using var broker = await StartAsync();
        var tests = typeof(SSOServer.Controllers.Platform.Tests.PlatformControllerTests);
        Task Run(string type, string method, params object[] args) =>
            (Task)tests.GetNestedType(type, BindingFlags.NonPublic)!.GetMethod(method)!.Invoke(null, args)!;

        await Run("RegisterTests", "Failure_Test1", Sso);
        using var http = new HttpClient();
        await Run("TokenTests", "Test1", http, Sso, "portal", "portal-secret");   // client credentials: a protocol error
        await Assert.ThrowsAsync<NUnit.Framework.AssertionException>(() => Run("RegisterTests", "Failure_Test1", Broker.BaseUrl));   // no /register there
    }

    [Fact]
    public void Jwt_service_issues_eight_hour_tokens_and_rejects_foreign_or_altered_ones()
    {
        var service = Jwt(Secret);
        var application = new Application { Name = "portal", Department = 3 };
        var token = service.VerifyJWT(service.IssueJWT(application, 42));
        Assert.Equal("42", token.Claims.Single(c => c.Type == Claims.IdClaim).Value);
        Assert.Equal("42", token.Claims.Single(c => c.Type == Claims.OrganisationLevel).Value);
        Assert.DoesNotContain(token.Claims, c => c.Type == Claims.PolicyClaim);
        Assert.InRange(token.ValidTo - token.ValidFrom, TimeSpan.FromHours(8) - TimeSpan.FromSeconds(2), TimeSpan.FromHours(8) + TimeSpan.FromSeconds(2));

        var raw = service.IssueJWT(application, null);
        Assert.ThrowsAny<SecurityTokenException>(() => Jwt(Convert.ToBase64String(RandomNumberGenerator.GetBytes(32))).VerifyJWT(raw));
        Assert.ThrowsAny<SecurityTokenException>(() => service.VerifyJWT(raw[..^4] + (raw[^4..] == "AAAA" ? "BBBB" : "AAAA")));
    }
}
