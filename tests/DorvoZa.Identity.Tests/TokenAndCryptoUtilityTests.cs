using System.Net.NetworkInformation;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.Identity.Tests;

/// <summary>Token stores, JWT and crypto utilities, through their public calls; the provider stand-in runs on 127.0.0.1.</summary>
public class TokenAndCryptoUtilityTests(ProviderFixture provider) : IClassFixture<ProviderFixture>
{
    /// <summary>Signs in at the provider stand-in (code + PKCE plain) and returns its token response.</summary>
    async Task<JsonElement> SignInAtProviderAsync(string clientId = "desktop")
    {
        using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        const string Redirect = "http://127.0.0.1:1/cb", Verifier = "verifier-verifier-verifier-verifier-verifier-1";
        var authorize = await http.GetAsync($"{provider.Authority}/authorize?response_type=code&client_id={clientId}&scope=openid%20offline_access" +
                                            $"&redirect_uri={Uri.EscapeDataString(Redirect)}&code_challenge={Verifier}&code_challenge_method=plain");
        var code = System.Web.HttpUtility.ParseQueryString(authorize.Headers.Location!.Query)["code"]!;
        var token = await http.PostAsync($"{provider.Authority}/token", new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["grant_type"] = "authorization_code", ["client_id"] = clientId, ["code"] = code,
            ["code_verifier"] = Verifier, ["redirect_uri"] = Redirect,
        }));
        return JsonDocument.Parse(await token.Content.ReadAsStringAsync()).RootElement;
    }

    static string Part(string json) => Base64UrlEncoder.Encode(json);

    // ---- JwtVerifier ----

    [Fact]
    public async Task Jwt_verifier_validates_a_provider_access_token_against_its_discovery_keys()
    {
        var accessToken = (await SignInAtProviderAsync()).GetProperty("access_token").GetString()!;
        var discovery = $"{provider.Authority}/.well-known/openid-configuration";

        var token = await JwtVerifier.ValidateAccessToken("test", discovery, true, accessToken);

        Assert.Equal("demo-user", token!.Subject);
        Assert.Null(await JwtVerifier.ValidateAccessToken("test", discovery, true, null));
        var forged = accessToken[..accessToken.LastIndexOf('.')] + "." + Base64UrlEncoder.Encode(new byte[256]);
        await Assert.ThrowsAnyAsync<SecurityTokenException>(() => JwtVerifier.ValidateAccessToken("test", discovery, true, forged));
        var down = await Assert.ThrowsAsync<Exception>(() => JwtVerifier.ValidateAccessToken("test", $"http://127.0.0.1:{Paths.FreePort()}/.well-known/openid-configuration", true, accessToken));
        Assert.StartsWith("Failed to contact Authentication Server for test.", down.Message);
    }

    // ---- TokenRefresh ----

    [Fact]
    public async Task Token_refresh_redeems_the_refresh_token_and_flattens_the_answer()
    {
        var refreshToken = (await SignInAtProviderAsync()).GetProperty("refresh_token").GetString()!;
        var refresh = new TokenRefresh(provider.Authority, new GuestClient(new HttpClient(), "desktop"));

        var tokens = await refresh.RefreshAccessTokenAsync(null, refreshToken);

        Assert.Equal("3600", tokens["expires_in"]);
        Assert.Equal("Bearer", tokens["token_type"]);
        Assert.NotEqual(refreshToken, tokens["refresh_token"]);
        Assert.Equal("demo-user", new JsonWebToken(tokens["access_token"]).Subject);
    }

    [Fact]
    public async Task Token_refresh_asks_for_interactive_sign_in_without_a_token_and_reports_provider_errors()
    {
        var refresh = new TokenRefresh(provider.Authority, new GuestClient(new HttpClient(), "desktop"));
        var refreshToken = (await SignInAtProviderAsync()).GetProperty("refresh_token").GetString()!;
        await refresh.RefreshPartnerAccessTokenAsync("https://api.example", refreshToken);

        var missing = await Assert.ThrowsAsync<AuthenticationException>(() => refresh.RefreshAccessTokenAsync(null, null));
        Assert.Contains("re-authenticate", missing.Message);
        var rotated = await Assert.ThrowsAsync<AuthenticationException>(() => refresh.RefreshPartnerAccessTokenAsync(null, refreshToken));
        Assert.StartsWith("Authentication failed: invalid_grant (", rotated.Message);
    }

    // ---- AccessToken and Scope ----

    [Fact]
    public void Access_token_reads_claims_of_five_part_and_three_part_tokens()
    {
        var jwe = string.Join('.', Part("{\"alg\":\"dir\"}"), Part("key"), "iv", Part("{\"sub\":\"alice\",\"scope\":\"can:send offline_access\"}"), "tag");
        Assert.Equal("alice", AccessToken.ReadJWECClaims(jwe)!.Single(c => c.Type == "sub").Value);
        Assert.Throws<Exception>(() => AccessToken.ReadJWECClaims("a.b.c"));

        var jws = string.Join('.', Part("{\"alg\":\"none\"}"), Part("{\"sub\":\"bob\",\"n\":3}"), "");
        var claims = AccessToken.ReadJWSClaims(jws)!;
        Assert.Equal("bob", claims.Single(c => c.Type == "sub").Value);
        Assert.Equal("3", claims.Single(c => c.Type == "n").Value);
    }

    [Fact]
    public void Access_token_scope_checks_follow_their_rules()
    {
        var jwe = string.Join('.', Part("{}"), Part("key"), "iv", Part("{\"sub\":\"alice\",\"scope\":\"can:send offline_access\"}"), "tag");

        Assert.True(AccessToken.HasScope(jwe, Scope.Can));
        Assert.False(AccessToken.HasScope(jwe, Scope.Tosa));
        Assert.False(AccessToken.HasScope("short", Scope.Can));

        Assert.True(AccessToken.IsTokenScoped(jwe, "", [Scope.Can]));            // no API named: any accepted scope list passes
        Assert.True(AccessToken.IsTokenScoped(jwe, "sub:alice", [Scope.Can]));   // the API name matched as claim "type:value"
        Assert.False(AccessToken.IsTokenScoped(jwe, "bbapi", [Scope.Can]));
        Assert.False(AccessToken.IsTokenScoped(jwe, "bbapi", [Scope.FullAccess]));   // the token's own scopes decide
        var full = string.Join('.', Part("{}"), Part("key"), "iv", Part("{\"sub\":\"alice\",\"scope\":\"full_access\"}"), "tag");
        Assert.True(AccessToken.IsTokenScoped(full, "bbapi", [Scope.Can]));
        Assert.False(AccessToken.IsTokenScoped(jwe, "", []));
        Assert.False(AccessToken.IsTokenScoped(null, "", [Scope.Can]));
    }

    // ---- DorvoZaTokenFactory and PublicKeyFetcher ----

    [Fact]
    public async Task Token_factory_issues_rs256_tokens_that_the_fetched_public_key_verifies()
    {
        var dir = Directory.CreateTempSubdirectory("dorvoza-keys-").FullName;
        var keyPath = Path.Combine(dir, "signing.xml");
        DorvoZaTokenFactory.GenerateKey(keyPath);
        var kid = File.ReadAllText(keyPath + ".kid");
        var token = DorvoZaTokenFactory.IssueToken(kid, File.ReadAllText(keyPath), "carol", "https://issuer.example", "api", TimeSpan.FromMinutes(5));

        // The identity backend's JWKS answer, built from the generated public key.
        using var rsa = RSA.Create();
        rsa.FromXmlString(File.ReadAllText(keyPath + ".public.xml"));
        var p = rsa.ExportParameters(false);
        var jwks = new { keys = new[] { new { kty = "RSA", kid, e = Base64UrlEncoder.Encode(p.Exponent), n = Base64UrlEncoder.Encode(p.Modulus) } } };
        using var backend = new LocalHttpServer((ctx, _) => ctx.Request.Url!.AbsolutePath == "/api/v1/auth/public-key" ? LocalHttpServer.Reply(ctx, 200, jwks) : LocalHttpServer.Reply(ctx, 404));
        var fetched = Path.Combine(dir, "fetched.xml");
        await PublicKeyFetcher.FetchAsync(new HttpClient(), backend.Url, fetched);
        Assert.Equal(File.ReadAllText(keyPath + ".public.xml"), File.ReadAllText(fetched));

        using var verifier = RSA.Create();
        verifier.FromXmlString(File.ReadAllText(fetched));
        var result = await new JsonWebTokenHandler().ValidateTokenAsync(token, new TokenValidationParameters
        {
            ValidIssuer = "https://issuer.example", ValidAudience = "api", IssuerSigningKey = new RsaSecurityKey(verifier),
        });
        Assert.True(result.IsValid);
        Assert.Equal("carol", result.ClaimsIdentity.FindFirst("sub")?.Value ?? result.ClaimsIdentity.Name);
        Assert.Equal(kid, ((JsonWebToken)result.SecurityToken).Kid);
    }

    [Fact]
    public async Task Token_factory_and_key_fetcher_refuse_to_overwrite_and_report_empty_or_missing_places()
    {
        var dir = Directory.CreateTempSubdirectory("dorvoza-keys-").FullName;
        var keyPath = Path.Combine(dir, "k.xml");
        DorvoZaTokenFactory.GenerateKey(keyPath);
        Assert.Throws<IOException>(() => DorvoZaTokenFactory.GenerateKey(keyPath));
        Assert.Throws<DirectoryNotFoundException>(() => DorvoZaTokenFactory.GenerateKey(Path.Combine(dir, "none", "k.xml")));

        await Assert.ThrowsAsync<IOException>(() => PublicKeyFetcher.FetchAsync(new HttpClient(), "http://127.0.0.1:1", keyPath));
        using var empty = new LocalHttpServer((ctx, _) => LocalHttpServer.Reply(ctx, 200, new { keys = Array.Empty<object>() }));
        await Assert.ThrowsAsync<InvalidOperationException>(() => PublicKeyFetcher.FetchAsync(new HttpClient(), empty.Url.TrimEnd('/'), Path.Combine(dir, "p.xml")));
        Assert.False(File.Exists(Path.Combine(dir, "p.xml")));
    }

    [Fact]
    public async Task Token_factory_registers_and_invites_at_the_backend_and_returns_its_status()
    {
        using var backend = new LocalHttpServer((ctx, _) => LocalHttpServer.Reply(ctx, ctx.Request.Url!.AbsolutePath == "/api/v1/auth/register" ? 201 : 403));

        Assert.Equal(201, await DorvoZaTokenFactory.RegisterAsync(new HttpClient(), backend.Url, "d@example.org", "dave", "pw", null));
        Assert.Equal(403, await DorvoZaTokenFactory.InviteAsync(new HttpClient(), backend.Url.TrimEnd('/'), "the.jwt", "e@example.org"));

        var register = JsonDocument.Parse(backend.Requests[0].Body).RootElement;
        Assert.Equal("dave", register.GetProperty("username").GetString());
        Assert.Equal(JsonValueKind.Null, register.GetProperty("displayName").ValueKind);
        var (path, headers, body) = backend.Requests[1];
        Assert.Equal(("/api/v1/auth/invite", "{\"email\":\"e@example.org\"}", "Bearer the.jwt"), (path, body, headers["Authorization"]));
    }

    // ---- ClientFactory (StarWrap daemon on 127.0.0.1) ----

    static object StarWrapAnswer(int exitCode) => new { apiKey = "k-1", exitCode, serverSession = "sid=42", stderr = "", stdout = "ok" };

    [Fact]
    public void Client_factory_primes_clients_through_the_starwrap_login_and_clones_them()
    {
        using var starWrap = new LocalHttpServer((ctx, _) => LocalHttpServer.Reply(ctx, 200, ctx.Request.Url!.AbsolutePath == "/login" ? StarWrapAnswer(0) : null));

        using var client = ClientFactory.Create(["--login", "alice"], "http://api.example/", "X-Key", new Uri(starWrap.Url).Port);

        Assert.Equal("user=alice", starWrap.Requests.Single(r => r.Path == "/login").Body);
        Assert.Equal(new Uri("http://api.example/"), client.BaseAddress);
        Assert.Equal("k-1", client.DefaultRequestHeaders.GetValues("X-Key").Single());
        Assert.Equal("sid=42", client.DefaultRequestHeaders.GetValues("Cookie").Single());
        using var other = ClientFactory.Create(client, 77u, "X-Key");
        Assert.Equal("77", other.DefaultRequestHeaders.GetValues("X-Key").Single());
        Assert.Equal("sid=42", other.DefaultRequestHeaders.GetValues("Cookie").Single());
    }

    [Fact]
    public void Client_factory_turns_every_starwrap_failure_into_an_invalid_operation()
    {
        using (var failing = new LocalHttpServer((ctx, _) => LocalHttpServer.Reply(ctx, 200, StarWrapAnswer(3))))
            Assert.Contains("tokenless login failed (exit 3)", Assert.Throws<InvalidOperationException>(() => ClientFactory.Create(["--login", "a"], "http://x/", "K", new Uri(failing.Url).Port)).Message);
        using (var odd = new LocalHttpServer((ctx, _) => LocalHttpServer.Reply(ctx, 200, new { apiKey = "k" })))
            Assert.Contains("Unexpected JSON data", Assert.Throws<InvalidOperationException>(() => ClientFactory.Create(["--login", "a"], "http://x/", "K", new Uri(odd.Url).Port)).Message);
        using (var refusing = new LocalHttpServer((ctx, _) => ctx.Request.Url!.AbsolutePath == "/login" ? LocalHttpServer.Reply(ctx, 500, "boom") : LocalHttpServer.Reply(ctx, 200)))
            Assert.Contains("HTTP InternalServerError: \"boom\"", Assert.Throws<InvalidOperationException>(() => ClientFactory.Create(["--login", "a"], "http://x/", "K", new Uri(refusing.Url).Port)).Message);
        Assert.Contains("StarWrap not running", Assert.Throws<InvalidOperationException>(() => ClientFactory.Create(["--login", "a"], "http://x/", "K", Paths.FreePort())).Message);

        Assert.Throws<ArgumentException>(() => ClientFactory.Create(["--nope"], "http://x/", "K", Paths.FreePort()));
        Assert.Throws<InvalidOperationException>(() => ClientFactory.CreateApiClient(["--Verbose"]));
        Assert.Throws<InvalidOperationException>(() => ClientFactory.CreateApiClient(["--User"]));
        Assert.Contains("StarWrap service does not exist", Assert.Throws<InvalidOperationException>(ClientFactory.StartStarWrap).Message);
    }

    // ---- HttpClientFactory ----

    [Fact]
    public void Http_client_factory_pins_the_issuer_of_each_environment()
    {
        using var key = RSA.Create(2048);
        X509Certificate2 Cert(string issuer) => new CertificateRequest(issuer, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
            .CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1));
        bool Accepts(string environment, string issuer, System.Net.Security.SslPolicyErrors errors = default) =>
            ((HttpClientHandler)new HttpClientFactory(environment).CreateHttpMessageHandler()).ServerCertificateCustomValidationCallback!(null!, Cert(issuer), null, errors);

        Assert.True(Accepts("staging", "CN=R11"));
        Assert.False(Accepts("prod", "CN=R11"));
        Assert.True(Accepts("prod", "CN=GlobalSign RSA OV SSL CA 2018"));
        Assert.False(Accepts("prod", "CN=GlobalSign RSA OV SSL CA 2018", System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors));
        Assert.Equal(SslProtocols.Tls12, ((HttpClientHandler)new HttpClientFactory("prod").CreateHttpMessageHandler()).SslProtocols);
        Assert.Throws<Exception>(() => new HttpClientFactory("dev"));
    }

    // ---- NonceService ----

    [Fact]
    public void Nonce_service_accepts_each_nonce_once()
    {
        var nonces = new NonceService(new IdentityLogger<NonceService>(NullLogger<NonceService>.Instance));
        Assert.Equal("", nonces.HashOut());
        var nonce = nonces.GenerateAndRegister();
        var hash = nonces.HashOut();

        Assert.Equal(new Guid(Convert.FromBase64String(nonce)), nonces.VerifyAndConsume(nonce));
        Assert.Equal(64, hash.Length);
        Assert.Equal("", nonces.HashOut());
        Assert.Throws<InvalidOperationException>(() => nonces.VerifyAndConsume(nonce));
        Assert.Throws<InvalidOperationException>(() => nonces.VerifyAndConsume("not base64!"));
        Assert.Throws<InvalidOperationException>(() => nonces.VerifyAndConsume(Convert.ToBase64String(Guid.NewGuid().ToByteArray())));
    }

    // ---- token transfer storage ----

    [Fact]
    public void Token_transfer_storage_takes_the_port_of_an_absolute_redirect_uri()
    {
        TokenTransferStorage.Create("https://issuer", "client", "http://127.0.0.1:49321/cb", out var port);
        Assert.Equal("49321", port);
        Assert.Throws<UriFormatException>(() => TokenTransferStorage.Create("i", "c", "cb", out _));
    }

    // ---- crypto convenience, system query ----

    [Fact]
    public void Crypto_convenience_cuts_arrays_and_reads_the_decryption_key_file()
    {
        Assert.Equal(new byte[] { 1, 2 }, CryptoConvenience.HalveByteArray([1, 2, 3, 4], 2));
        Assert.Throws<IndexOutOfRangeException>(() => CryptoConvenience.HalveByteArray([1], 2));

        var dir = Directory.CreateTempSubdirectory("dorvoza-jwtkey-").FullName + "/";
        File.WriteAllBytes(dir + "jwt.key", [5, 6, 7]);
        using var stream = CryptoConvenience.ReadKeyStreamFromBinary(dir, "jwt.key")!;
        Assert.Equal(3, stream.Length);
        // Neither the file nor the embedded resource DorvoZa.IDclient.JwtCert.key is there.
        Assert.Throws<ArgumentException>(() => CryptoConvenience.ReadKeyStreamFromBinary(dir, "other.key"));

        // The decryption certificate: one PEM file with the certificate and its PKCS#1 key.
        using var rsa = RSA.Create(2048);
        using var cert = new CertificateRequest("CN=jwt", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1).CreateSelfSigned(DateTimeOffset.UtcNow, DateTimeOffset.UtcNow.AddDays(1));
        File.WriteAllText(dir + "jwt.pem", cert.ExportCertificatePem() + "\n" + rsa.ExportRSAPrivateKeyPem());
        using var read = CryptoConvenience.ReadKeyBinary(dir + "jwt.pem");
        Assert.True(read.HasPrivateKey);
        Assert.Equal(cert.Thumbprint, read.Thumbprint);
    }

    [Fact]
    public void Query_system_gives_a_non_loopback_ipv4_address_or_nothing()
    {
        var own = NetworkInterface.GetAllNetworkInterfaces().Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
            .SelectMany(n => n.GetIPProperties().UnicastAddresses).Select(a => a.Address)
            .Where(a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork).Select(a => a.ToString());
        Assert.Contains(QuerySystem.GetLocalIPv4(), own.DefaultIfEmpty(""));
    }
}
