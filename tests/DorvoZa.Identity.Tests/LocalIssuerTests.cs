using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using DorvoZa.App.Services.Identity;
using Duende.IdentityModel.OidcClient.Browser;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using IssuerCredentialStore = DorvoZa.App.Services.Identity.IdentityCredentialStore;

namespace DorvoZa.Identity.Tests;

/// <summary>
/// The user in the browser: opens the authorize URL and hands back where the issuer redirects to,
/// without following it (nothing listens on the redirect port).
/// </summary>
sealed class RedirectReadingBrowser : IBrowser
{
    public Func<string, string>? ChangeStartUrl { get; init; }

    public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
    {
        using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        var response = await http.GetAsync(ChangeStartUrl?.Invoke(options.StartUrl) ?? options.StartUrl, cancellationToken);
        return response.StatusCode == HttpStatusCode.Redirect
            ? new BrowserResult { ResultType = BrowserResultType.Success, Response = response.Headers.Location!.ToString() }
            : new BrowserResult { ResultType = BrowserResultType.UnknownError, Error = $"HTTP {(int)response.StatusCode}" };
    }
}

/// <summary>One issuer host on 127.0.0.1:8910 (its fixed port) for the class, its key in a dev PFX under a temp folder.</summary>
public sealed class LocalIssuerFixture : IAsyncLifetime
{
    public string DataHome { get; } = Directory.CreateTempSubdirectory("dorvoza-issuer-").FullName;
    public IssuerCredentialStore Store { get; private set; } = null!;
    public IdentityServerHost Host { get; private set; } = null!;
    public JwtAuthenticator Authenticator { get; private set; } = null!;

    public Task InitializeAsync()
    {
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataHome);
        Environment.SetEnvironmentVariable("DORVOZA_DEV_PFX", "1");
        Store = new IssuerCredentialStore();
        Host = new IdentityServerHost(Store, NullLogger<IdentityServerHost>.Instance);
        Authenticator = new JwtAuthenticator(Host, Store);
        return Task.CompletedTask;
    }

    public async Task DisposeAsync() => await Host.StopAsync();
}

/// <summary>The embedded local OIDC issuer and the JWT authenticator that signs in against it.</summary>
[Collection("broker")]
public class LocalIssuerTests(LocalIssuerFixture issuer) : IClassFixture<LocalIssuerFixture>
{
    const string Issuer = "http://127.0.0.1:8910";

    static string Challenge(string verifier) => Base64UrlEncoder.Encode(SHA256.HashData(Encoding.ASCII.GetBytes(verifier)));

    /// <summary>GET /authorize as the desktop client would send it; the code from the redirect, or null.</summary>
    static async Task<(HttpStatusCode Status, string? Code)> AuthorizeAsync(string verifier, string clientId = "dorvoza-desktop", string method = "S256")
    {
        using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        var r = await http.GetAsync($"{Issuer}/authorize?response_type=code&client_id={clientId}&redirect_uri=http://127.0.0.1:8911&code_challenge={Challenge(verifier)}&code_challenge_method={method}&state=s1");
        var query = r.Headers.Location?.Query.TrimStart('?').Split('&').Select(p => p.Split('=')).ToDictionary(p => p[0], p => Uri.UnescapeDataString(p[1]));
        return (r.StatusCode, query?.GetValueOrDefault("code"));
    }

    static Task<HttpResponseMessage> TokenAsync(string? code, string verifier) => new HttpClient().PostAsync($"{Issuer}/oauth/token", new FormUrlEncodedContent(new Dictionary<string, string>
    {
        ["grant_type"] = "authorization_code", ["client_id"] = "dorvoza-desktop", ["code"] = code ?? "",
        ["redirect_uri"] = "http://127.0.0.1:8911", ["code_verifier"] = verifier,
    }));

    // ---- jobs ----

    [Fact]
    public async Task Login_runs_pkce_against_the_local_issuer_and_its_access_token_validates()
    {
        var result = await issuer.Authenticator.LoginAsync(new RedirectReadingBrowser());

        Assert.True(result.IsSuccess, result.ErrorDescription);
        Assert.Equal(Environment.UserName, result.Session!.Sub);
        Assert.True(result.Session.ExpiresAt > DateTimeOffset.UtcNow.AddMinutes(50));
        var principal = await issuer.Authenticator.ValidateAccessTokenAsync(result.Session.AccessToken!);
        Assert.Equal(Environment.UserName, principal.FindFirst("sub")!.Value);
        Assert.Equal("dorvoza-desktop", principal.FindFirst("client_id")!.Value);
    }

    [Fact]
    public async Task Discovery_and_jwks_advertise_the_store_key_and_logout_returns_to_the_caller()
    {
        await issuer.Host.StartAsync();
        using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        var discovery = JsonDocument.Parse(await http.GetStringAsync($"{Issuer}/.well-known/openid-configuration")).RootElement;
        var jwks = JsonDocument.Parse(await http.GetStringAsync(discovery.GetProperty("jwks_uri").GetString())).RootElement;

        Assert.Equal(Issuer, discovery.GetProperty("issuer").GetString());
        Assert.Equal($"{Issuer}/authorize", discovery.GetProperty("authorization_endpoint").GetString());
        Assert.Equal($"{Issuer}/oauth/token", discovery.GetProperty("token_endpoint").GetString());
        Assert.Equal(issuer.Store.Thumbprint, jwks.GetProperty("keys")[0].GetProperty("kid").GetString());
        Assert.Equal("http://127.0.0.1:8911/done", (await http.GetAsync($"{Issuer}/v2/logout?returnTo=http://127.0.0.1:8911/done")).Headers.Location!.ToString());
        Assert.Equal(HttpStatusCode.OK, (await http.GetAsync($"{Issuer}/v2/logout")).StatusCode);
    }

    // ---- the signing key ----

    [Fact]
    public void The_dev_signing_certificate_is_kept_on_disk_and_reloaded_by_the_next_store()
    {
        var thumbprint = issuer.Store.Thumbprint;
        Assert.True(File.Exists(Path.Combine(issuer.DataHome, "DorvoZa", "identity", "signing.pfx")));
        Assert.Equal(thumbprint, new IssuerCredentialStore().Thumbprint);
    }

    // ---- token rules and error paths ----

    [Fact]
    public async Task Codes_are_single_use_and_bound_to_the_pkce_verifier()
    {
        var (_, code) = await AuthorizeAsync("verifier-one-verifier-one-verifier-one-43");
        Assert.Equal(HttpStatusCode.BadRequest, (await TokenAsync(code, "another-verifier-another-verifier-another-4")).StatusCode);
        // The failed attempt used the code up.
        Assert.Equal(HttpStatusCode.BadRequest, (await TokenAsync(code, "verifier-one-verifier-one-verifier-one-43")).StatusCode);

        (_, code) = await AuthorizeAsync("verifier-two-verifier-two-verifier-two-43");
        Assert.Equal(HttpStatusCode.OK, (await TokenAsync(code, "verifier-two-verifier-two-verifier-two-43")).StatusCode);
        Assert.Equal(HttpStatusCode.BadRequest, (await TokenAsync(code, "verifier-two-verifier-two-verifier-two-43")).StatusCode);
    }

    [Fact]
    public async Task Authorize_refuses_another_client_or_a_plain_challenge_and_login_reports_the_failure()
    {
        await issuer.Host.StartAsync();
        Assert.Equal(HttpStatusCode.BadRequest, (await AuthorizeAsync("v", clientId: "someone-else")).Status);
        Assert.Equal(HttpStatusCode.BadRequest, (await AuthorizeAsync("v", method: "plain")).Status);

        var result = await issuer.Authenticator.LoginAsync(new RedirectReadingBrowser { ChangeStartUrl = url => url.Replace("client_id=dorvoza-desktop", "client_id=x") });
        Assert.False(result.IsSuccess);
        Assert.Null(result.Session);
        Assert.NotNull(result.ErrorCode);
    }

    [Fact]
    public async Task A_token_from_another_key_or_issuer_does_not_validate()
    {
        using var rsa = RSA.Create(2048);
        string Mint(string iss, SecurityKey key, string aud = "dorvoza-desktop") => new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
        {
            Issuer = iss, Audience = aud, Expires = DateTime.UtcNow.AddMinutes(5),
            Claims = new Dictionary<string, object> { ["sub"] = "mallory" },
            SigningCredentials = new SigningCredentials(key, SecurityAlgorithms.RsaSha256),
        });
        var own = issuer.Store.BuildSigningCredentials().Key;

        await Assert.ThrowsAnyAsync<SecurityTokenException>(() => issuer.Authenticator.ValidateAccessTokenAsync(Mint(Issuer, new RsaSecurityKey(rsa) { KeyId = "other" })));
        await Assert.ThrowsAnyAsync<SecurityTokenException>(() => issuer.Authenticator.ValidateAccessTokenAsync(Mint("http://127.0.0.1:9999", own)));
        await Assert.ThrowsAnyAsync<SecurityTokenException>(() => issuer.Authenticator.ValidateAccessTokenAsync(Mint(Issuer, own, "another-app")));
        Assert.Equal("mallory", (await issuer.Authenticator.ValidateAccessTokenAsync(Mint(Issuer, own))).FindFirst("sub")!.Value);
    }
}
