using System.Net;
using System.Security.Cryptography;
using System.Web;
using DorvoZa.Identity.Models;
using DorvoZa.Identity.Strategies;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.Identity.Tests;

/// <summary>Okta sign-in (SSO with e-mail and password), membership tools, refresh and revoke.</summary>
public class OktaMembershipTests : IDisposable
{
    readonly RSA _key = RSA.Create(2048);
    readonly LocalHttpServer _okta;
    readonly string _authority;
    readonly string _dataPath = Path.Combine(Directory.CreateTempSubdirectory("dorvoza-okta-").FullName, "memberships.json");
    string _nonce = "";
    object? _memberships = new
    {
        memberships = new[]
        {
            new { name = "Suite", active = true, projects = new[] { new { name = "Alpha", active = true }, new { name = "Beta", active = false } } },
            new { name = "Lapsed", active = false, projects = new[] { new { name = "Gamma", active = true } } },
        }
    };
    int _membershipStatus = 200, _revokeStatus = 200;
    string? _liveRefreshToken = "rt-1";

    public OktaMembershipTests()
    {
        _okta = new LocalHttpServer(Handle);
        _authority = _okta.Url.TrimEnd('/');
        Credentials.OktaAuthority = _authority;
        Credentials.OktaClientId = "okta-client";
        Credentials.MembershipsUrl = _okta.Url + "memberships";
    }

    public void Dispose() => _okta.Dispose();

    async Task Handle(HttpListenerContext ctx, string body)
    {
        var q = HttpUtility.ParseQueryString(ctx.Request.Url!.Query);
        var form = HttpUtility.ParseQueryString(body);
        switch (ctx.Request.Url.AbsolutePath)
        {
            case "/.well-known/openid-configuration":
                await LocalHttpServer.Reply(ctx, 200, new
                {
                    issuer = _authority, authorization_endpoint = _authority + "/authorize", token_endpoint = _authority + "/token",
                    jwks_uri = _authority + "/keys", userinfo_endpoint = _authority + "/userinfo",
                });
                break;
            case "/keys":
                var p = _key.ExportParameters(false);
                await LocalHttpServer.Reply(ctx, 200, new { keys = new[] { new { kty = "RSA", use = "sig", alg = "RS256", kid = "k1", n = Base64UrlEncoder.Encode(p.Modulus), e = Base64UrlEncoder.Encode(p.Exponent) } } });
                break;
            case "/api/v1/authn":
                var ok = body.Contains("\"password\":\"right\"");
                await LocalHttpServer.Reply(ctx, ok ? 200 : 401, ok ? new { status = "SUCCESS", sessionToken = "st-1" } : new { errorSummary = "Authentication failed" });
                break;
            case "/authorize" when q["sessionToken"] == "st-1":
                _nonce = q["nonce"]!;
                ctx.Response.Headers["Location"] = $"{q["redirect_uri"]}?code=code-1&state={q["state"]}";
                ctx.Response.StatusCode = 302;
                break;
            case "/token" when form["code"] == "code-1":
                var idToken = new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
                {
                    Issuer = _authority, Audience = "okta-client", Expires = DateTime.UtcNow.AddHours(1),
                    Claims = new Dictionary<string, object> { ["sub"] = "u1", ["nonce"] = _nonce },
                    SigningCredentials = new SigningCredentials(new RsaSecurityKey(_key) { KeyId = "k1" }, SecurityAlgorithms.RsaSha256),
                });
                await LocalHttpServer.Reply(ctx, 200, new { access_token = "at-1", refresh_token = "rt-1", id_token = idToken, token_type = "Bearer", expires_in = 3600 });
                break;
            case "/userinfo":
                await LocalHttpServer.Reply(ctx, 200, new { sub = "u1" });
                break;
            case "/v1/token" when form["grant_type"] == "refresh_token" && form["refresh_token"] == _liveRefreshToken && form["client_id"] == "okta-client":
                await LocalHttpServer.Reply(ctx, 200, new { access_token = "at-2", token_type = "Bearer" });
                break;
            case "/v1/revoke":   // RFC 7009: the token of any type is revoked, an unknown one answers 200 as well
                if (form["token"] == _liveRefreshToken) _liveRefreshToken = null;
                await LocalHttpServer.Reply(ctx, _revokeStatus);
                break;
            case "/memberships":
                await LocalHttpServer.Reply(ctx, _membershipStatus, _memberships);
                break;
            default:
                await LocalHttpServer.Reply(ctx, 400, new { error = "invalid_request" });
                break;
        }
    }

    static LoginInput Account(string password) => new() { Email = "rider@example.org", Password = password };

    [Fact]
    public async Task Sso_sign_in_lists_the_active_tools_of_the_memberships()
    {
        var client = new OktaIdentityClient();

        var tools = await client.AuthenticateAsync(AuthMode.SSO, Account("right"), new ResourceDownloadStrategy(_dataPath));

        var tool = Assert.Single(tools!);
        Assert.Equal("Suite", tool.Category.Name);
        Assert.Equal(["Alpha"], tool.Projects.Select(p => p.Name));
        var download = _okta.Requests.Single(r => r.Path == "/memberships");
        Assert.Equal("Bearer at-1", download.Headers["Authorization"]);
        Assert.False(string.IsNullOrEmpty(download.Headers["visitor-id"]));
        Assert.Contains("Suite", File.ReadAllText(_dataPath));
    }

    [Fact]
    public async Task Sso_sign_in_fails_with_a_wrong_or_empty_password()
    {
        var client = new OktaIdentityClient();
        var refused = await Assert.ThrowsAsync<OktaLoginException>(() => client.AuthenticateAsync(AuthMode.SSO, Account("wrong"), new ResourceDownloadStrategy(_dataPath)));
        Assert.StartsWith("Authentication failed: ", refused.Message);

        var before = _okta.Requests.Count;
        await Assert.ThrowsAsync<OktaLoginException>(() => client.AuthenticateAsync(AuthMode.SSO, Account(" "), new ResourceDownloadStrategy(_dataPath)));
        Assert.Equal(before, _okta.Requests.Count);
    }

    [Fact]
    public async Task Refresh_gives_a_new_access_token_and_revoke_leaves_the_refresh_token_refused()
    {
        var client = new OktaIdentityClient();
        await client.AuthenticateAsync(AuthMode.SSO, Account("right"), new ResourceDownloadStrategy(_dataPath));

        Assert.Equal("at-2", await client.RefreshAsync());
        await client.RevokeAsync();

        Assert.Contains("BadRequest", (await Assert.ThrowsAsync<OktaLoginException>(client.RefreshAsync)).Message);
    }

    [Fact]
    public async Task Refused_revoke_throws()
    {
        var client = new OktaIdentityClient();
        await client.AuthenticateAsync(AuthMode.SSO, Account("right"), new ResourceDownloadStrategy(_dataPath));
        _revokeStatus = 401;

        await Assert.ThrowsAsync<HttpRequestException>(client.RevokeAsync);
    }

    [Fact]
    public async Task Refresh_before_sign_in_has_no_token_to_send()
    {
        await Assert.ThrowsAsync<InvalidOperationException>(new OktaIdentityClient().RefreshAsync);
    }

    [Fact]
    public async Task No_memberships_gives_no_tools()
    {
        _memberships = Array.Empty<object>();
        Assert.Null(await new OktaIdentityClient().GetToolsAsync(new ResourceDownloadStrategy(_dataPath)));
    }

    [Fact]
    public async Task Refused_download_is_not_written_to_disk()
    {
        _membershipStatus = 403;
        _memberships = new { error = "forbidden" };

        await new OktaIdentityClient().GetToolsAsync(new ResourceDownloadStrategy(_dataPath));
        Assert.False(File.Exists(_dataPath));
    }
}
