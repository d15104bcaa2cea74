using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using DorvoZa.Identity.API;
using DorvoZa.Identity.Auth.Services;
using DorvoZa.Identity.Configuration;
using DorvoZa.Identity.Infra;
using DorvoZa.Identity.Infrastructure;
using DorvoZa.Identity.Jwt;
using DorvoZa.Identity.Models;
using DorvoZa.Identity.Repositories;
using DorvoZa.Identity.Services;
using DorvoZa.Identity.Services.Auth;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using MsOptions = Microsoft.Extensions.Options.Options;

namespace DorvoZa.Identity.Tests;

/// <summary>The JWT/JWKS key and token services, through their public calls.</summary>
public class JwtKeyServiceTests(ProviderFixture provider) : IClassFixture<ProviderFixture>
{
    static IConfiguration Config(params (string Key, string? Value)[] values) =>
        new ConfigurationBuilder().AddInMemoryCollection(values.Select(v => new KeyValuePair<string, string?>(v.Key, v.Value))).Build();

    static string Sign(SigningCredentials credentials, params Claim[] claims) =>
        new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken("iss", "aud", claims, DateTime.UtcNow, DateTime.UtcNow.AddMinutes(5), credentials));

    static bool VerifiesWith(string token, SecurityKey key) =>
        new JsonWebTokenHandler().ValidateTokenAsync(token, new TokenValidationParameters
        {
            ValidateIssuer = false, ValidateAudience = false, IssuerSigningKey = key,
        }).Result.IsValid;

    /// <summary>A fresh BBSaver* folder under the user's roaming app data, removed afterwards.</summary>
    sealed class BbSaverDir : IDisposable
    {
        public string Path { get; } = System.IO.Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "BBSaverTest-" + Guid.NewGuid().ToString("N"));
        public void Dispose() { if (Directory.Exists(Path)) Directory.Delete(Path, true); }
    }

    // ---------- JwtKeys ----------

    [Fact]
    public void JwtKeys_configured_pem_signs_under_the_configured_kid_and_publishes_its_public_half()
    {
        using var rsa = RSA.Create(2048);
        using var dir = new BbSaverDir();
        var pem = Convert.ToBase64String(Encoding.ASCII.GetBytes(rsa.ExportPkcs8PrivateKeyPem()));
        JwtKeys.Configure(Config(("JwtKeys:PrivateKeyBase64", pem), ("JwtKeys:KeyID", "bb-2025-q3"),
            ("JwtKeys:PersistPath", System.IO.Path.Combine(dir.Path, "jwt.pem"))));

        var creds = JwtKeys.GetSigningCredentials(Config());
        var token = Sign(creds, new Claim("sub", "u1"));

        Assert.Equal("bb-2025-q3", JwtKeys.Kid);
        Assert.Equal("bb-2025-q3", new JsonWebToken(token).Kid);
        Assert.Equal(rsa.ExportParameters(false).Modulus, JwtKeys.ToPublicParams().Modulus);
        Assert.True(VerifiesWith(token, new RsaSecurityKey(JwtKeys.ToPublicParams())));
        Assert.False(File.Exists(System.IO.Path.Combine(dir.Path, "jwt.pem")));   // an explicit key is not persisted
    }

    [Fact]
    public void JwtKeys_generates_and_persists_a_key_then_reloads_it_with_a_stable_thumbprint_kid()
    {
        using var dir = new BbSaverDir();
        var path = System.IO.Path.Combine(dir.Path, "keys", "jwt_signing.pem");
        JwtKeys.ConfigureEphemeral();   // a key is already held: Configure must not keep using it once disposed

        JwtKeys.Configure(Config(("JwtKeys:PersistPath", path)));
        var firstKid = JwtKeys.Kid;
        var creds = JwtKeys.GetSigningCredentials(Config());
        var token = Sign(creds, new Claim("sub", "u1"));
        JwtKeys.Configure(Config(("JwtKeys:PersistPath", path)));

        Assert.Contains("BEGIN PRIVATE KEY", File.ReadAllText(path));
        Assert.Equal(32, firstKid.Length);
        Assert.Equal(firstKid, JwtKeys.Kid);
        Assert.True(VerifiesWith(token, new RsaSecurityKey(JwtKeys.ToPublicParams())));
        Assert.True(VerifiesWith(Sign(creds, new Claim("sub", "u2")), new RsaSecurityKey(JwtKeys.ToPublicParams())));   // credentials handed out earlier still sign
    }

    [Fact]
    public void JwtKeys_refuses_a_key_path_outside_the_BBSaver_trees()
    {
        var outside = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"), "jwt.pem");
        var sneaky = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "BBSaver", "..", "Other", "jwt.pem");

        Assert.Throws<InvalidOperationException>(() => JwtKeys.Configure(Config(("JwtKeys:PersistPath", outside))));
        Assert.Throws<InvalidOperationException>(() => JwtKeys.Configure(Config(("JwtKeys:PersistPath", sneaky))));
        Assert.False(Directory.Exists(System.IO.Path.GetDirectoryName(outside)));
    }

    // ---------- JwtService (identity store) ----------

    /// <summary>Runs <paramref name="test"/> with an empty identity store and key file, then puts back what was there.</summary>
    static async Task WithEmptyIdentityStore(Func<string, string, Task> test)
    {
        var store = System.IO.Path.Combine(Roots.AppData, "identity.json");
        var keyFile = System.IO.Path.Combine(Roots.AppData, "keys", "jwt_signing.pem");
        var saved = File.Exists(store) ? File.ReadAllText(store) : null;
        var savedKey = File.Exists(keyFile) ? File.ReadAllText(keyFile) : null;
        try
        {
            Remove(store);
            Remove(keyFile);
            await test(store, keyFile);
        }
        finally
        {
            await Task.Delay(200);   // the store writes are not awaited
            if (saved is null) Remove(store); else File.WriteAllText(store, saved);
            if (savedKey is null) Remove(keyFile); else File.WriteAllText(keyFile, savedKey);
        }

        static void Remove(string path) { if (File.Exists(path)) File.Delete(path); }
    }

    [Fact]
    public Task JwtService_creates_then_reuses_the_key_and_kid_kept_in_the_identity_store() => WithEmptyIdentityStore(async (store, keyFile) =>
    {
        var first = await JwtService.GetSigningCredentialsAsync();
        await Task.Delay(200);   // the store writes are not awaited
        var stored = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(store))!;
        var second = await JwtService.GetSigningCredentialsAsync();

        Assert.True(VerifiesWith(Sign(first, new Claim("sub", "u1")), new RsaSecurityKey(JwtService.ToPublicParams())));   // the first credentials still sign
        Assert.Equal(first.Key.KeyId, second.Key.KeyId);
        Assert.Equal(stored["key_id"], second.Key.KeyId);
        using var storedKey = RSA.Create();
        storedKey.ImportRSAPrivateKey(Convert.FromBase64String(stored["jwt_key"]), out _);
        Assert.Equal(storedKey.ExportParameters(false).Modulus, ((RsaSecurityKey)second.Key).Rsa.ExportParameters(false).Modulus);
        Assert.True(VerifiesWith(Sign(second, new Claim("sub", "u1")), new RsaSecurityKey(JwtService.ToPublicParams())));
    });

    [Fact]
    public Task JwtService_initializes_from_the_key_file_with_a_thumbprint_kid() => WithEmptyIdentityStore(async (store, keyFile) =>
    {
        await JwtService.InitializeByConfiguring(Config());
        var kid = JwtService._signing!.Key.KeyId;
        var first = JwtService._signing!;
        var token = Sign(first, new Claim("sub", "u1"));
        await Task.Delay(200);
        await JwtService.InitializeByConfiguring(Config());

        Assert.Contains("BEGIN PRIVATE KEY", File.ReadAllText(keyFile));
        Assert.Equal(kid, JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(store))!["key_id"]);
        Assert.Equal(kid, JwtService._signing!.Key.KeyId);
        Assert.True(VerifiesWith(token, new RsaSecurityKey(JwtService.ToPublicParams())));
        Assert.True(VerifiesWith(Sign(first, new Claim("sub", "u2")), new RsaSecurityKey(JwtService.ToPublicParams())));   // credentials handed out earlier still sign
    });

    // ---------- KeyManagementService, JwtIssuer, KeyMaterialGenerator ----------

    static KeyManagementService Kms(string? pem) =>
        new(MsOptions.Create(new TenantSettings { Oidc = { KeyMaterial = new TenantKeyMaterial { RsaSigningPem = pem } } }),
            NullLogger<KeyManagementService>.Instance);

    [Fact]
    public void KeyManagementService_publishes_the_tenant_key_as_jwks_and_JwtIssuer_signs_with_it()
    {
        var (privatePem, _) = KeyMaterialGenerator.GenerateRsaKeyPairPem();
        var kms = Kms(privatePem);
        var issuer = new JwtIssuer(kms, Config(("Jwt:Issuer", "https://id.test"), ("Jwt:Audience", "apps"), ("Jwt:LifetimeHours", "2")));

        var token = new JsonWebToken(issuer.Issue("42", "alice"));
        var jwks = new JsonWebKeySet(kms.GetJwks());

        Assert.Equal(kms.GetActiveKid(), token.Kid);
        Assert.Equal(kms.GetActiveKid(), Assert.Single(jwks.Keys).Kid);
        Assert.Null(jwks.Keys[0].D);
        Assert.Equal(("42", "alice", "User"), (token.Subject, token.GetClaim("username").Value, token.GetClaim("tier").Value));
        Assert.Equal(("https://id.test", "apps"), (token.Issuer, token.Audiences.Single()));
        Assert.InRange(token.ValidTo, DateTime.UtcNow.AddMinutes(119), DateTime.UtcNow.AddMinutes(121));
        Assert.True(VerifiesWith(token.EncodedToken, jwks.Keys[0]));
    }

    [Fact]
    public void KeyManagementService_refuses_to_start_without_a_usable_pem()
    {
        Assert.Throws<InvalidOperationException>(() => Kms(null));
        Assert.Throws<InvalidOperationException>(() => Kms("  "));
        Assert.ThrowsAny<Exception>(() => Kms("-----BEGIN PRIVATE KEY-----\nnot a key\n-----END PRIVATE KEY-----"));
    }

    // ---------- KeyManager ----------

    [Fact]
    public void KeyManager_creates_then_reloads_its_key_and_republishes_the_jwks()
    {
        var dataDir = Directory.CreateTempSubdirectory().FullName;
        var settings = MsOptions.Create(new DorvoZa.Identity.Options.ServerSettings
        {
            DataDirectory = dataDir, KeyId = "k1", Security = { Algorithm = "RS256" },
        });

        var first = new KeyManager(settings);
        var second = new KeyManager(settings);

        var jwks = new JsonWebKeySet(File.ReadAllText(second.JwksPath));
        var key = Assert.Single(jwks.Keys);
        Assert.Equal(UnixFileMode.UserRead | UnixFileMode.UserWrite, File.GetUnixFileMode(Path.Combine(dataDir, "keys.json")));
        Assert.Equal(("k1", "RS256", "sig"), (key.Kid, key.Alg, key.Use));
        Assert.Equal(first.GetSigningKey().ExportParameters(false).Modulus, second.GetSigningKey().ExportParameters(false).Modulus);
        Assert.False(key.HasPrivateKey);
        var token = Sign(new SigningCredentials(new RsaSecurityKey(first.GetSigningKey()), SecurityAlgorithms.RsaSha256), new Claim("sub", "u"));
        Assert.True(VerifiesWith(token, key));
    }

    // ---------- CryptoHelper ----------

    [Fact]
    public void CryptoHelper_key_pair_round_trips_through_its_base64_forms()
    {
        var (pub, priv) = CryptoHelper.GenerateKeyPair();

        var token = Sign(new SigningCredentials(CryptoHelper.LoadPrivateKey(priv), SecurityAlgorithms.RsaSha256), new Claim("sub", "u"));

        Assert.True(VerifiesWith(token, CryptoHelper.LoadPublicKey(pub)));
        Assert.False(VerifiesWith(token, CryptoHelper.LoadPublicKey(CryptoHelper.GenerateKeyPair().PublicKeyBase64)));
        Assert.ThrowsAny<CryptographicException>(() => CryptoHelper.LoadPrivateKey(pub));
    }

    // ---------- RsaKeyMaterialLoader ----------

    sealed class ListLogger : ILogger
    {
        public List<(LogLevel Level, string Message)> Entries { get; } = [];
        public IDisposable? BeginScope<TState>(TState state) where TState : notnull => null;
        public bool IsEnabled(LogLevel logLevel) => true;
        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter) =>
            Entries.Add((logLevel, formatter(state, exception)));
    }

    [Fact]
    public void RsaKeyMaterialLoader_hands_a_pkcs8_pem_file_to_the_provider()
    {
        using var rsa = RSA.Create(2048);
        var path = Path.GetTempFileName();
        File.WriteAllText(path, rsa.ExportPkcs8PrivateKeyPem());
        var provider = new BuiltinSigningKeyProvider();

        RsaKeyMaterialLoader.Load(new DorvoZa.Identity.Config.IdentityOptions { SigningKeyPath = path, SigningKeyId = "rsa-1" }, provider, new ListLogger());

        Assert.Equal(rsa.ExportParameters(false).Modulus, provider.ExternalRsa!.Rsa.ExportParameters(false).Modulus);
    }

    [Fact]
    public void RsaKeyMaterialLoader_leaves_rsa_off_for_an_unset_missing_or_non_pkcs8_key()
    {
        using var rsa = RSA.Create(2048);
        var pkcs1 = Path.GetTempFileName();
        File.WriteAllText(pkcs1, rsa.ExportRSAPrivateKeyPem());
        var cases = new (string Path, LogLevel Level)[] { (" ", LogLevel.Warning), (Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pem"), LogLevel.Warning), (pkcs1, LogLevel.Error) };

        foreach (var (path, level) in cases)
        {
            var provider = new BuiltinSigningKeyProvider();
            var log = new ListLogger();
            RsaKeyMaterialLoader.Load(new DorvoZa.Identity.Config.IdentityOptions { SigningKeyPath = path }, provider, log);
            Assert.Null(provider.ExternalRsa);
            Assert.Equal(level, Assert.Single(log.Entries).Level);
        }
    }

    // ---------- ScraperJwtService ----------

    const string HmacKey = "0123456789abcdef0123456789abcdef";

    static ScraperJwtService Scraper(string? key) =>
        new(MsOptions.Create(new JwtOptions { SigningKey = key }), NullLogger<ScraperJwtService>.Instance);

    [Fact]
    public void ScraperJwtService_mints_a_scraper_scoped_hs256_token()
    {
        var (token, exp) = Scraper(HmacKey).Mint(76561198000000001, "1234567890");

        var jwt = new JsonWebToken(token);
        Assert.True(VerifiesWith(token, new SymmetricSecurityKey(Encoding.UTF8.GetBytes(HmacKey))));
        Assert.Equal("HS256", jwt.Alg);
        Assert.Equal("scraper", jwt.GetClaim("scope").Value);
        Assert.Equal("76561198000000001", jwt.GetClaim("sub").Value);
        Assert.Equal("76561198000000001", jwt.GetClaim("steam_id").Value);
        Assert.Equal("1234567890", jwt.GetClaim("discord_id").Value);
        Assert.Equal(new DateTimeOffset(jwt.ValidTo).ToUnixTimeSeconds(), exp);
        Assert.InRange(exp - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), 54 * 60, 55 * 60 + 1);
    }

    [Fact]
    public void ScraperJwtService_refuses_weak_keys_and_bad_subjects()
    {
        Assert.Throws<InvalidOperationException>(() => Scraper(null));
        Assert.Throws<InvalidOperationException>(() => Scraper(new string('k', 31)));
        Scraper(new string('é', 16));   // 32 UTF-8 bytes
        Assert.Throws<ArgumentException>(() => Scraper(HmacKey).Mint(0, "1"));
        Assert.Throws<ArgumentException>(() => Scraper(HmacKey).Mint(1, " "));
    }

    // ---------- JwtTokenService ----------

    sealed class MemoryMembers : IMemberRepository
    {
        public Dictionary<string, Member> Members { get; } = [];
        public Dictionary<string, (string Member, DateTime Expires, string Jti, bool Revoked)> Refresh { get; } = [];
        public Dictionary<string, DateTime?> AccessRevoked { get; } = [];

        public Task<Member?> GetMemberByIdAsync(string memberId) => Task.FromResult(Members.GetValueOrDefault(memberId));
        public Task<string?> GetCopyrightMessageAsync(string memberId) => Task.FromResult<string?>("(c) DorvoZa");
        public Task SaveRefreshTokenAsync(string id, string memberId, string hashedToken, DateTime expiresAt, string associatedJti, string ssid)
        {
            Refresh[hashedToken] = (memberId, expiresAt, associatedJti, false);
            return Task.CompletedTask;
        }
        public Task<RefreshTokenRecord?> GetRefreshTokenAsync(string hashedToken) =>
            Task.FromResult(Refresh.TryGetValue(hashedToken, out var r) && !r.Revoked ? new RefreshTokenRecord(r.Member, r.Expires, r.Jti) : null);
        public Task RevokeRefreshTokenAsync(string hashedToken)
        {
            if (Refresh.TryGetValue(hashedToken, out var r)) Refresh[hashedToken] = r with { Revoked = true };
            return Task.CompletedTask;
        }
        public Task RevokeOldAccessTokensAsync(string memberId, DateTime issuedBefore)
        {
            foreach (var r in Refresh.Values.Where(r => r.Member == memberId)) AccessRevoked[r.Jti] = issuedBefore;
            return Task.CompletedTask;
        }
        public Task<AccessTokenRecord?> GetAccessTokenByJtiAsync(string jti) =>
            Task.FromResult(AccessRevoked.TryGetValue(jti, out var at) ? new AccessTokenRecord(jti, at) : null);
        public Task<bool> IsSessionRevokedAsync(string jti) => Task.FromResult(AccessRevoked.GetValueOrDefault(jti) is not null);
    }

    static (JwtTokenService Service, MemoryMembers Repo) Tokens(string? lifetimeDays = null)
    {
        var repo = new MemoryMembers();
        repo.Members["m1"] = new Member { Id = "m1", Name = "Mia", IsDebugger = true };
        return (new JwtTokenService(Config(("Jwt:SecretKey", HmacKey), ("Jwt:RefreshTokenExpirationDays", lifetimeDays)), repo), repo);
    }

    [Fact]
    public async Task JwtTokenService_issues_an_access_token_and_a_single_use_rotating_refresh_token()
    {
        var (service, repo) = Tokens();

        var (access, refresh, jti) = await service.GenerateTokensAsync(repo.Members["m1"]);
        var (ok, newAccess, newRefresh) = await service.RefreshAccessTokenAsync(refresh);
        var replay = await service.RefreshAccessTokenAsync(refresh);

        var jwt = new JsonWebToken(access);
        Assert.True(VerifiesWith(access, new SymmetricSecurityKey(Encoding.UTF8.GetBytes(HmacKey))));
        Assert.Equal(("m1", jti, "Mia", "true", "(c) DorvoZa"), (jwt.Subject, jwt.Id, jwt.GetClaim("name").Value, jwt.GetClaim("isDebugger").Value, jwt.GetClaim("copyright_message").Value));
        Assert.Equal(("DorvoZa.Identity", "DorvoZa.Apps"), (jwt.Issuer, jwt.Audiences.Single()));
        Assert.DoesNotContain(refresh, repo.Refresh.Keys);   // only the hash is stored
        Assert.True(ok);
        Assert.NotEqual(refresh, newRefresh);
        Assert.NotEqual(jwt.GetClaim("ssid").Value, new JsonWebToken(newAccess).GetClaim("ssid").Value);
        Assert.False(replay.success);
        Assert.True(await service.IsSessionValidAsync(jti));
    }

    [Fact]
    public async Task JwtTokenService_refresh_fails_for_expired_revoked_unknown_or_vanished_members()
    {
        var (expiredService, expiredRepo) = Tokens("-1");
        var (_, expiredRefresh, expiredJti) = await expiredService.GenerateTokensAsync(expiredRepo.Members["m1"]);
        Assert.False((await expiredService.RefreshAccessTokenAsync(expiredRefresh)).success);
        Assert.False(await expiredService.IsSessionValidAsync(expiredJti));   // old access tokens are cut off too

        var (service, repo) = Tokens();
        var (_, refresh, jti) = await service.GenerateTokensAsync(repo.Members["m1"]);
        repo.AccessRevoked[jti] = DateTime.UtcNow;
        Assert.False((await service.RefreshAccessTokenAsync(refresh)).success);

        (_, refresh, _) = await service.GenerateTokensAsync(repo.Members["m1"]);
        await service.RevokeRefreshTokenAsync(refresh);
        Assert.False((await service.RefreshAccessTokenAsync(refresh)).success);
        Assert.False((await service.RefreshAccessTokenAsync("never-issued")).success);

        (_, refresh, _) = await service.GenerateTokensAsync(repo.Members["m1"]);
        repo.Members.Clear();
        Assert.False((await service.RefreshAccessTokenAsync(refresh)).success);
        await Assert.ThrowsAsync<InvalidOperationException>(() => service.RefreshAccessTokenDirectAsync("m1"));
        Assert.Throws<InvalidOperationException>(() => new JwtTokenService(Config(), repo));
    }

    // ---------- AccessTokenValidator (ES256, issuer from discovery) ----------

    /// <summary>A discovery document on 127.0.0.1 naming this listener as issuer (no keys: the ES256 key comes from settings).</summary>
    static LocalHttpServer Discovery() => new((ctx, _) =>
    {
        var authority = ctx.Request.Url!.GetLeftPart(UriPartial.Authority);
        return LocalHttpServer.Reply(ctx, 200, ctx.Request.Url.AbsolutePath == "/jwks"
            ? new { keys = Array.Empty<object>() }
            : new { issuer = authority, jwks_uri = authority + "/jwks" });
    });

    static IHttpClientFactory HttpFactory() => new ServiceCollection().AddHttpClient().BuildServiceProvider().GetRequiredService<IHttpClientFactory>();

    [Fact]
    public async Task AccessTokenValidator_accepts_an_es256_access_token_from_the_discovered_issuer()
    {
        using var discovery = Discovery();
        var authority = discovery.Url.TrimEnd('/');
        using var ec = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        var key = new ECDsaSecurityKey(ec) { KeyId = "ec1" };
        var jwk = JsonSerializer.Serialize(JsonWebKeyConverter.ConvertFromECDsaSecurityKey(new ECDsaSecurityKey(ECDsa.Create(ec.ExportParameters(false))) { KeyId = "ec1" }));
        var validator = new AccessTokenValidator(HttpFactory(), Config(("Auth:Authority", authority), ("Auth:Audience", "bb_api"), ("Auth:AccessTokenJwk", jwk)));
        string Token(string issuer = "", string tokenType = "access_token", string? sid = "s1", SecurityKey? signWith = null)
        {
            var claims = new List<Claim> { new("token_type", tokenType), new("client_id", "desk") };
            if (sid is not null) claims.Add(new Claim("sid", sid));
            return new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken(issuer == "" ? authority : issuer, "bb_api",
                claims, DateTime.UtcNow, DateTime.UtcNow.AddMinutes(5), new SigningCredentials(signWith ?? key, SecurityAlgorithms.EcdsaSha256)));
        }

        var ok = await validator.ValidateAsync(Token());

        Assert.Equal(new AccessTokenValidationResult(true, "desk", "s1", null), ok);
        Assert.Equal("token_type must be 'access_token'", (await validator.ValidateAsync(Token(tokenType: "id_token"))).Error);
        Assert.Equal("Missing sid claim", (await validator.ValidateAsync(Token(sid: null))).Error);
        Assert.False((await validator.ValidateAsync(Token(issuer: "https://other"))).IsValid);
        Assert.False((await validator.ValidateAsync(Token(signWith: new ECDsaSecurityKey(ECDsa.Create(ECCurve.NamedCurves.nistP256)) { KeyId = "ec1" }))).IsValid);
        var noKey = new AccessTokenValidator(HttpFactory(), Config(("Auth:Authority", authority)));
        Assert.False((await noKey.ValidateAsync(Token())).IsValid);
    }

    // ---------- JwtUtils, IdentityTokenValidator (tokens of the provider stand-in) ----------

    async Task<(string AccessToken, string IdToken)> ProviderTokensAsync(string clientId)
    {
        using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        var verifier = Base64UrlEncoder.Encode(RandomNumberGenerator.GetBytes(32));
        var challenge = Base64UrlEncoder.Encode(SHA256.HashData(Encoding.ASCII.GetBytes(verifier)));
        const string redirect = "http://127.0.0.1:1/cb";
        var authorize = await http.GetAsync($"{provider.Authority}/authorize?response_type=code&client_id={clientId}&redirect_uri={Uri.EscapeDataString(redirect)}&code_challenge={challenge}&code_challenge_method=S256&scope=openid");
        var code = QueryHelpers.ParseQuery(authorize.Headers.Location!.Query)["code"].ToString();
        var token = await http.PostAsync($"{provider.Authority}/token", new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["grant_type"] = "authorization_code", ["client_id"] = clientId, ["code"] = code, ["code_verifier"] = verifier, ["redirect_uri"] = redirect,
        }));
        var json = JsonDocument.Parse(await token.Content.ReadAsStringAsync()).RootElement;
        return (json.GetProperty("access_token").GetString()!, json.GetProperty("id_token").GetString()!);
    }

    [Fact]
    public async Task JwtUtils_tells_the_milliseconds_left_before_a_token_expires()
    {
        var (access, _) = await ProviderTokensAsync("desk");

        Assert.InRange(JwtUtils.GetWhenTokenExpired(access), 3500_000, 3600_000);
    }

    [Fact]
    public async Task IdentityTokenValidator_fetches_the_issuer_metadata_over_https_only()
    {
        var (access, _) = await ProviderTokensAsync("api.desk");
        var validator = new IdentityTokenValidator(provider.Authority, "api.");

        var refused = await Assert.ThrowsAsync<InvalidOperationException>(() => validator.ValidateToken(access, ["desk"]));

        Assert.Contains("HTTPS", refused.ToString());
    }
}
