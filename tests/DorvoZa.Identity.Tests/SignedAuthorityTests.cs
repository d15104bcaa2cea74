using System.IO.Pipes;
using System.Net;
using System.Net.Http.Headers;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using DorvoZa.Identity;
using Duende.IdentityModel.OidcClient;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.Identity.Tests;

/// <summary>The signed-authority session core (src/DorvoZa/Identity), through its own calls.</summary>
public class SignedAuthorityTests
{
    const string Issuer = "https://issuer.test/realms/dorvoza";

    static IdentityDeployment Deployment(int port = 1) => new()
    {
        Issuer = Issuer, Client = "desktop", IdentityClient = "desktop", DeviceClient = "device",
        KeyName = "dorvoza-proof", KeyThumbprint = "thumb", Origin = "https://authority.test",
        OrdinarySubject = "ordinary", RedirectPort = port, LoginScopes = "openid email",
        RememberedLoginScopes = "openid email offline_access", RefreshScopes = "openid",
        RememberedRefreshScopes = "openid offline_access",
    };

    /// <summary>An in-memory HTTP answerer: no network, the test plays the server.</summary>
    sealed class Answer(Func<HttpRequestMessage, Task<HttpResponseMessage>> answer) : HttpMessageHandler
    {
        public int Calls;
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancel)
        {
            Interlocked.Increment(ref Calls);
            var response = await answer(request);
            response.RequestMessage ??= request;
            return response;
        }
    }

    // ---- IdentityChannel: length-prefixed frames over a stream ----

    [Fact]
    public async Task Channel_carries_frames_both_ways_over_a_pipe()
    {
        var name = "dorvoza-channel-" + Guid.NewGuid().ToString("N");
        using var server = new NamedPipeServerStream(name, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
        using var client = new NamedPipeClientStream(".", name, PipeDirection.InOut, PipeOptions.Asynchronous);
        await Task.WhenAll(server.WaitForConnectionAsync(), client.ConnectAsync());
        using var child = new IdentityChannel(client, CancellationToken.None);
        using var parent = new IdentityChannel(server, CancellationToken.None);

        await child.WriteAsync(1, CancellationToken.None);
        await child.SendAsync(120, [3, 50]);
        var (ready, empty) = await parent.ReadAsync(CancellationToken.None);
        var (reply, body) = await parent.ReadAsync(CancellationToken.None);
        Assert.Equal((ushort)1, ready);
        Assert.Equal(0, empty.Length);
        Assert.Equal((ushort)120, reply);
        Assert.Equal(new byte[] { 3, 50 }, body.ToArray());

        // A step-up is granted by its reply kind (command + 100) carrying 1.
        var stepUp = child.ReadyStepUp(40, new byte[] { 9 }, CancellationToken.None);
        var (command, request) = await parent.ReadAsync(CancellationToken.None);
        Assert.Equal((ushort)40, command);
        Assert.Equal(new byte[] { 9 }, request.ToArray());
        await parent.WriteAsync(140, new byte[] { 1 }, CancellationToken.None);
        Assert.True(await stepUp);
    }

    [Fact]
    public async Task Channel_refuses_oversized_truncated_and_mismatched_frames()
    {
        var sink = new MemoryStream();
        using var channel = new IdentityChannel(sink, CancellationToken.None);
        // Kind 111 admits 620 bytes; kind 13 admits 24.
        await Assert.ThrowsAsync<InvalidDataException>(() => channel.WriteAsync(111, new byte[621], default).AsTask());
        await channel.WriteAsync(111, new byte[620], default);
        Assert.Equal(626, sink.Length);

        // A header that announces more than the kind's limit is refused before the body is read.
        var oversized = IdentityChannel.Frame(13, new byte[24]);
        oversized[2] = 25;
        using (var reader = new IdentityChannel(new MemoryStream(oversized), default))
            await Assert.ThrowsAsync<InvalidDataException>(() => reader.ReadAsync(default).AsTask());
        // A stream that ends inside a frame.
        using (var reader = new IdentityChannel(new MemoryStream(IdentityChannel.Frame(120, [1, 2, 3])[..7]), default))
            await Assert.ThrowsAsync<EndOfStreamException>(() => reader.ReadAsync(default).AsTask());
        // A pre-encoded frame whose length does not match its body.
        var frame = IdentityChannel.Frame(120, [1, 2]);
        await Assert.ThrowsAsync<InvalidDataException>(() => channel.WriteAsync(frame.AsMemory(0, 7)).AsTask());
        // A step-up answered by any other kind is malformed.
        var answer = new MemoryStream(IdentityChannel.Frame(141, [1]));
        using var stepUp = new IdentityChannel(answer, new MemoryStream(), 0, []);
        await Assert.ThrowsAsync<InvalidDataException>(() => stepUp.ReadyStepUp(40, new byte[] { 9 }, default));
    }

    [Fact]
    public void Channel_text_fields_are_length_prefixed_and_bounded()
    {
        var buffer = new MemoryStream();
        using (var writer = new BinaryWriter(buffer, Encoding.UTF8, true)) IdentityChannel.Text(writer, "héllo");
        buffer.Position = 0;
        using (var reader = new BinaryReader(buffer)) Assert.Equal("héllo", IdentityChannel.Text(reader));
        using var sink = new BinaryWriter(new MemoryStream());
        Assert.Throws<InvalidDataException>(() => IdentityChannel.Text(sink, ""));
        Assert.Throws<InvalidDataException>(() => IdentityChannel.Text(sink, new string('a', 2049)));
        using var empty = new BinaryReader(new MemoryStream([0, 0]));
        Assert.Throws<InvalidDataException>(() => IdentityChannel.Text(empty));
    }

    // ---- Session binding hash (IdentityJCS.cs) ----

    [Fact]
    public void Session_binding_is_a_length_prefixed_hash_of_issuer_subject_sid_and_key()
    {
        var binding = NativeSessionBinding.Compute(Issuer, "alice", "sid-1", "ordinary");
        var expected = Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(
            "DORVOZA-ORDINARY-SESSION-04\n34:" + Issuer + "5:alice5:sid-18:ordinary")));
        Assert.Equal(expected, binding);
        // Moving a byte between fields changes the hash.
        Assert.NotEqual(binding, NativeSessionBinding.Compute(Issuer, "alices", "id-1", "ordinary"));
        Assert.Throws<InvalidDataException>(() => NativeSessionBinding.Compute(Issuer, "alice", "sid-1", ""));
        Assert.Throws<EncoderFallbackException>(() => NativeSessionBinding.Compute(Issuer, "\ud800", "sid-1", "ordinary"));
    }

    [Fact]
    public void Session_binding_from_a_payload_needs_the_deployment_issuer_and_subject()
    {
        using var payload = System.Text.Json.JsonDocument.Parse($$"""{"iss":"{{Issuer}}","sub":"alice","sid":"sid-1"}""");
        Assert.Equal(NativeSessionBinding.Compute(Issuer, "alice", "sid-1", "ordinary"),
            NativeSessionBinding.FromValidatedPayload(payload.RootElement, Deployment(), "alice"));
        Assert.Throws<DorvoZa.Credential.IdentityAuthorityException>(() =>
            NativeSessionBinding.FromValidatedPayload(payload.RootElement, Deployment(), "bob"));
    }

    // ---- RFC 7009 revocation ----

    static OpenIdConnectConfiguration Metadata(string revocation) =>
        new() { Issuer = Issuer, RevocationEndpoint = revocation };

    [Fact]
    public async Task Revocation_posts_the_refresh_token_as_a_public_client()
    {
        string? form = null;
        var provider = new Answer(async r => {
            form = await r.Content!.ReadAsStringAsync();
            Assert.Null(r.Headers.Authorization);
            return new HttpResponseMessage(HttpStatusCode.OK);
        });
        var state = await IdentityRevocation.RevokeAsync(new HttpClient(provider),
            Metadata("https://issuer.test/realms/dorvoza/revoke"), Deployment(), "rt-1", default);
        Assert.Equal(IdentityRevocationState.Acknowledged, state);
        Assert.Contains("token=rt-1", form);
        Assert.Contains("token_type_hint=refresh_token", form);
        Assert.Contains("client_id=desktop", form);
    }

    [Fact]
    public async Task Revocation_sends_nothing_off_origin_or_without_a_token_and_maps_errors()
    {
        var provider = new Answer(_ => Task.FromResult(new HttpResponseMessage(HttpStatusCode.BadRequest)));
        var http = new HttpClient(provider);
        Assert.Equal(IdentityRevocationState.NotAttempted,
            await IdentityRevocation.RevokeAsync(http, Metadata("https://issuer.test/revoke"), Deployment(), null, default));
        foreach (var endpoint in new[] { "https://other.test/revoke", "http://issuer.test/revoke", "https://u@issuer.test/revoke", "https://issuer.test:8443/revoke" })
            Assert.Equal(IdentityRevocationState.Unavailable,
                await IdentityRevocation.RevokeAsync(http, Metadata(endpoint), Deployment(), "rt", default));
        Assert.Equal(0, provider.Calls);
        Assert.Equal(IdentityRevocationState.Unavailable,
            await IdentityRevocation.RevokeAsync(http, Metadata("https://issuer.test/revoke"), Deployment(), "rt", default));
        Assert.Equal(1, provider.Calls);
    }

    // ---- Deployment token validation (Duende IIdentityTokenValidator) ----

    sealed class Provider
    {
        public readonly RsaSecurityKey Key = new(RSA.Create(2048)) { KeyId = "k1" };
        public string MetadataIssuer = Issuer;
        public HttpClient Http => new(new Answer(r => Task.FromResult(r.RequestUri!.AbsolutePath switch
        {
            "/realms/dorvoza/.well-known/openid-configuration" => Json($$"""{"issuer":"{{MetadataIssuer}}","jwks_uri":"{{Issuer}}/certs","token_endpoint":"{{Issuer}}/token"}"""),
            "/realms/dorvoza/certs" => Json(Jwks()),
            _ => new HttpResponseMessage(HttpStatusCode.NotFound),
        })));

        string Jwks()
        {
            var p = Key.Rsa.ExportParameters(false);
            return $$"""{"keys":[{"kty":"RSA","use":"sig","alg":"RS256","kid":"k1","n":"{{Base64UrlEncoder.Encode(p.Modulus)}}","e":"{{Base64UrlEncoder.Encode(p.Exponent)}}"}]}""";
        }

        static HttpResponseMessage Json(string body) =>
            new(HttpStatusCode.OK) { Content = new StringContent(body, Encoding.UTF8, "application/json") };

        public string Token(string audience, string? nonce, string sub = "alice", string alg = SecurityAlgorithms.RsaSha256,
            string issuer = Issuer, DateTime? expires = null)
        {
            var claims = new Dictionary<string, object> { ["sub"] = sub, ["sid"] = "sid-1", ["azp"] = "desktop",
                ["auth_time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
            if (nonce is not null) claims["nonce"] = nonce;
            var now = DateTime.UtcNow;
            return new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
            {
                Issuer = issuer, Audience = audience, Claims = claims, IssuedAt = now.AddMinutes(-1), NotBefore = now.AddMinutes(-1),
                Expires = expires ?? now.AddMinutes(5),
                SigningCredentials = alg == SecurityAlgorithms.RsaSha256 ? new SigningCredentials(Key, alg)
                    : new SigningCredentials(new SymmetricSecurityKey(new byte[32]) { KeyId = "k1" }, alg),
            });
        }
    }

    [Fact]
    public async Task Token_validator_accepts_a_signed_identity_token_with_the_expected_nonce()
    {
        var provider = new Provider();
        var validator = new DeploymentTokenValidator(Deployment(), provider.Http)
            { ExpectedNonce = new OpenIdConnectProtocolValidator().GenerateNonce() };
        var result = await validator.ValidateAsync(provider.Token("desktop", validator.ExpectedNonce), new OidcClientOptions());
        Assert.False(result.IsError, result.Error);
        Assert.Equal("alice", result.User.FindFirst("sub")?.Value);
        Assert.Equal("sid-1", result.User.FindFirst("sid")?.Value);
        var access = await validator.ValidateAccessTokenAsync(new()
            { AccessToken = provider.Token("device", null), IdentityToken = provider.Token("desktop", validator.ExpectedNonce) }, default);
        Assert.False(access.IsError, access.Error);
    }

    [Fact]
    public async Task Token_validator_refuses_wrong_nonce_audience_issuer_algorithm_and_expiry()
    {
        var provider = new Provider();
        var nonce = new OpenIdConnectProtocolValidator().GenerateNonce();
        var validator = new DeploymentTokenValidator(Deployment(), provider.Http) { ExpectedNonce = nonce };
        foreach (var token in new[] {
            provider.Token("desktop", new OpenIdConnectProtocolValidator().GenerateNonce()),
            provider.Token("desktop", null),
            provider.Token("device", nonce),
            provider.Token("desktop", nonce, issuer: "https://issuer.test/realms/other"),
            provider.Token("desktop", nonce, alg: SecurityAlgorithms.HmacSha256),
            provider.Token("desktop", nonce, expires: DateTime.UtcNow.AddSeconds(-1)),
        })
        {
            var result = await validator.ValidateAsync(token, new OidcClientOptions());
            Assert.True(result.IsError);
            Assert.Equal(IdentityFailure.TokenInvalid.Message(), result.Error);
        }
    }

    [Fact]
    public async Task Token_validator_on_refresh_keeps_the_subject_and_checks_access_tokens_for_the_device()
    {
        var provider = new Provider();
        var nonce = new OpenIdConnectProtocolValidator().GenerateNonce();
        var validator = new DeploymentTokenValidator(Deployment(), provider.Http) { ExpectedNonce = nonce, RefreshSubject = "alice" };
        // On refresh a token without a nonce passes; another subject does not.
        Assert.False((await validator.ValidateAsync(provider.Token("desktop", null), new OidcClientOptions())).IsError);
        Assert.True((await validator.ValidateAsync(provider.Token("desktop", null, sub: "bob"), new OidcClientOptions())).IsError);

        var access = await validator.ValidateAccessTokenAsync(new() { AccessToken = provider.Token("device", nonce) }, default);
        Assert.False(access.IsError, access.Error);
        Assert.True(Deployment().Matches(access.User.FindAll("aud").Select(c => c.Value),
            access.User.FindFirst("azp")?.Value, access.User.FindFirst("auth_time")?.Value));
        var mismatch = await validator.ValidateAccessTokenAsync(new()
            { AccessToken = provider.Token("device", nonce), IdentityToken = provider.Token("desktop", nonce, sub: "bob") }, default);
        Assert.True(mismatch.IsError);
        Assert.Equal("alice", await validator.ValidateAccessAsync(provider.Token("device", nonce), "alice", default));
        await Assert.ThrowsAsync<InvalidOperationException>(() => validator.ValidateAccessAsync(provider.Token("device", nonce), "bob", default));
    }

    [Fact]
    public async Task Token_validator_refuses_metadata_for_another_issuer()
    {
        var provider = new Provider { MetadataIssuer = "https://issuer.test/realms/other" };
        var validator = new DeploymentTokenValidator(Deployment(), provider.Http);
        var error = await Assert.ThrowsAsync<SecurityTokenInvalidIssuerException>(() => validator.ConfigurationAsync(default));
        Assert.Equal(IdentityFailure.MetadataIssuer, IdentityJourney.Classify(error));
    }

    // ---- Browser return page (one-use loopback listener) ----

    [Fact]
    public async Task Browser_return_page_shows_the_verdict_once_and_fails_any_later_hit()
    {
        var port = Paths.FreePort();
        await using var browser = new IdentitySystemBrowser(port);
        await browser.StartAsync(default);
        Assert.Equal($"http://127.0.0.1:{port}/", browser.RedirectUri);
        using var http = new HttpClient();
        var first = http.GetStringAsync(browser.RedirectUri + "?code=abc&state=xyz");
        await Task.Delay(200);
        Assert.False(first.IsCompleted);
        await browser.CompleteAsync(true);
        var page = await first;
        Assert.Contains("<style>body {", page);
        Assert.Contains("window.dorvozaSignInFinished(true)", page);
        Assert.DoesNotContain("{{", page);
        var nonce = System.Text.RegularExpressions.Regex.Match(page, "'nonce-([^']+)'").Groups[1].Value;
        Assert.Contains($"<script nonce=\"{nonce}\">window.dorvozaSignInFinished", page);

        var second = await http.GetStringAsync(browser.RedirectUri + "favicon.ico");
        Assert.Contains("window.dorvozaSignInFinished(false)", second);
        Assert.Equal(browser.RedirectUri + "?code=abc", browser.CompleteValidatedResultUrl(browser.RedirectUri + "?code=abc"));
        Assert.Throws<InvalidDataException>(() => browser.CompleteValidatedResultUrl("http://127.0.0.1:1/?code=abc"));
    }

    // ---- Retry delays, generic errors, fixed asset transport ----

    [Fact]
    public void Decision_retry_delay_is_clamped_to_one_to_thirty_seconds()
    {
        var received = DateTimeOffset.UtcNow;
        HttpResponseMessage With(RetryConditionHeaderValue? value) { var r = new HttpResponseMessage(); r.Headers.RetryAfter = value; return r; }
        Assert.Equal(5000ul, OrdinaryDecisionFailureException.RetryDelay(With(null), received));
        Assert.Equal(7000ul, OrdinaryDecisionFailureException.RetryDelay(With(new(TimeSpan.FromSeconds(7))), received));
        Assert.Equal(30000ul, OrdinaryDecisionFailureException.RetryDelay(With(new(TimeSpan.FromMinutes(5))), received));
        Assert.Equal(1000ul, OrdinaryDecisionFailureException.RetryDelay(With(new(received.AddSeconds(-10))), received));
        Assert.Equal(12000ul, OrdinaryDecisionFailureException.RetryDelay(With(new(received.AddSeconds(12))), received));
    }

    [Fact]
    public void Generic_error_accepts_only_a_plain_not_found_body()
    {
        SignedAuthorityProtocol.GenericError(Encoding.ASCII.GetBytes("Not Found"), HttpStatusCode.NotFound);
        Assert.Throws<HttpRequestException>(() => SignedAuthorityProtocol.GenericError(Encoding.ASCII.GetBytes(" {\"a\":1}"), HttpStatusCode.NotFound));
        Assert.Throws<HttpRequestException>(() => SignedAuthorityProtocol.GenericError(Encoding.ASCII.GetBytes("Not Found"), HttpStatusCode.OK));
        Assert.Throws<HttpRequestException>(() => SignedAuthorityProtocol.GenericError(ReadOnlyMemory<byte>.Empty, HttpStatusCode.NotFound));
    }

    static HttpResponseMessage Ciphertext(int length, long? declared = null)
    {
        var content = new ByteArrayContent(new byte[length]);
        content.Headers.ContentLength = declared ?? length;
        return new HttpResponseMessage(HttpStatusCode.OK) { Content = content };
    }

    [Fact]
    public async Task Fixed_asset_fetch_returns_the_exact_ciphertext()
    {
        const string url = "https://assets.example/tuner-core-download/control-inner";
        HttpRequestMessage? seen = null;
        var origin = new Answer(r => { seen = r; return Task.FromResult(Ciphertext(548)); });
        var bytes = await AssetCiphertext.Fetch("tuner-core-profile", url, "tuner-core-download/control-inner", url, default, origin);
        Assert.Equal(548, bytes.Length);
        Assert.True(seen!.Headers.ConnectionClose);
        Assert.Equal("identity", seen.Headers.AcceptEncoding.Single().Value);
        Assert.Equal(HttpVersion.Version11, seen.Version);
    }

    [Fact]
    public async Task Fixed_asset_fetch_refuses_other_sizes_hosts_statuses_and_encodings()
    {
        const string url = "https://assets.example/tuner-core-download/control-inner";
        const string key = "tuner-core-download/control-inner";
        Task<byte[]> Fetch(Func<HttpResponseMessage> answer, string asset = "tuner-core-profile", string host = url) =>
            AssetCiphertext.Fetch(asset, host, key, url, default, new Answer(_ => Task.FromResult(answer())));
        await Assert.ThrowsAnyAsync<Exception>(() => Fetch(() => Ciphertext(547)));
        await Assert.ThrowsAsync<InvalidDataException>(() => Fetch(() => Ciphertext(548), asset: "unknown"));
        await Assert.ThrowsAsync<InvalidDataException>(() => Fetch(() => Ciphertext(548), host: "https://evil.example/x"));
        await Assert.ThrowsAsync<InvalidDataException>(() => Fetch(() => new HttpResponseMessage(HttpStatusCode.Forbidden)));
        await Assert.ThrowsAsync<InvalidDataException>(() => Fetch(() => new HttpResponseMessage(HttpStatusCode.Found)));
        await Assert.ThrowsAsync<InvalidDataException>(() => Fetch(() => { var r = Ciphertext(548); r.Content.Headers.ContentEncoding.Add("gzip"); return r; }));
    }

    [Fact]
    public void Header_budget_stream_passes_a_plain_response_and_refuses_smuggling_shapes()
    {
        static byte[] Read(string wire)
        {
            using var stream = new AssetHttpHeaderBudgetStream(new MemoryStream(Encoding.ASCII.GetBytes(wire)));
            var sink = new MemoryStream();
            stream.CopyTo(sink);
            return sink.ToArray();
        }
        const string plain = "HTTP/1.1 200 OK\r\nContent-Length: 3\r\nX-A: b\r\n\r\nabc";
        Assert.Equal(plain, Encoding.ASCII.GetString(Read(plain)));
        // The body after the header block is not budgeted, even if it looks like headers.
        Read("HTTP/1.1 200 OK\r\n\r\nDPoP: a\r\nDPoP: b\r\n\n\r");
        foreach (var bad in new[] {
            "HTTP/1.1 200 OK\r\nDPoP: a\r\ndpop: b\r\n\r\n",
            "HTTP/1.1 200 OK\r\nContent-Length: 3\r\nTransfer-Encoding: chunked\r\n\r\n",
            "HTTP/1.1 200 OK\nX: y\n\n",
            "HTTP/1.1 200 OK\r\nX: y\r\n folded\r\n\r\n",
            "HTTP/1.1 101 Switching\r\n\r\n",
            "HTTP/2.0 200 OK\r\n\r\n",
            "HTTP/1.1 200 OK\r\n" + string.Concat(Enumerable.Range(0, 65).Select(i => $"X{i}: v\r\n")) + "\r\n",
        })
            Assert.Throws<InvalidDataException>(() => Read(bad));
    }

    // ---- Session rules: claims, deployment, custody, attempt budget; Windows-only and absent parts ----

    [Fact]
    public void Claim_text_keeps_only_well_formed_values()
    {
        Assert.Equal("sid-1", ClaimText.Token("sid-1"));
        Assert.Equal("", ClaimText.Token("sid 1"));
        Assert.Equal("", ClaimText.Token(null));
        Assert.Equal("a***@example.test", ClaimText.Text("a***@example.test"));
        Assert.Equal("", ClaimText.Text("a\nb"));
        Assert.Equal("alice@example.test", ClaimText.CanonicalNormalizedEmail("alice@example.test"));
        Assert.Null(ClaimText.CanonicalNormalizedEmail("Alice@example.test"));
        Assert.Null(ClaimText.CanonicalNormalizedEmail("a@b@example.test"));
        Assert.Null(ClaimText.CanonicalNormalizedEmail(" alice@example.test"));
    }

    [Fact]
    public void Deployment_validation_and_claim_matching()
    {
        Deployment().Validate();
        Assert.Throws<InvalidDataException>(() => new IdentityDeployment
        {
            Issuer = "http://issuer.test", Client = "c", IdentityClient = "c", DeviceClient = "d", KeyName = "k",
            KeyThumbprint = "t", Origin = "https://authority.test", OrdinarySubject = "o", RedirectPort = 1,
            LoginScopes = "openid", RememberedLoginScopes = "openid", RefreshScopes = "openid", RememberedRefreshScopes = "openid",
        }.Validate());
        Assert.Equal("openid email offline_access", Deployment().LoginScope(true));
        Assert.Equal("openid", Deployment().RefreshScope(false));
        Assert.False(Deployment().Matches(["desktop"], "desktop", "1"));
        Assert.False(Deployment().Matches(["device"], "other", "1"));
        Assert.False(Deployment().Matches(["device"], "desktop", null));
    }

    [Fact]
    public void Refresh_custody_is_kept_unless_a_read_only_attempt_failed_before_any_mutation()
    {
        var saved = new StoredIdentity(Issuer, "desktop", "alice", "thumb", "rt", "n", false);
        var store = new IdentityCredentialStore(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bin"));
        var rejected = new OrdinaryDecisionFailureException(503000);
        Assert.True(new RefreshAttempt(store, saved).RetainCustody(new HttpRequestException()));

        var attempt = new RefreshAttempt(store, saved);
        Assert.False(attempt.RetainCustody(rejected));
        attempt.BeforeSend(new HttpRequestMessage(HttpMethod.Get, Issuer), default);
        attempt.ReadOnlyUnavailable(new HttpRequestMessage(HttpMethod.Get, Issuer));
        Assert.True(attempt.RetainCustody(rejected));

        var transient = new RefreshAttempt(store, saved);
        transient.TransientReadFailure(new HttpRequestMessage(HttpMethod.Head, Issuer));
        Assert.True(transient.SafeRetry(default));
        transient.Persisted();
        Assert.False(transient.SafeRetry(default));
        Assert.True(transient.RetainCustody(rejected));
        Assert.True(IdentitySession.HasTokenHeadroom(DateTimeOffset.UnixEpoch.AddSeconds(6), DateTimeOffset.UnixEpoch, TimeSpan.FromSeconds(5)));
        Assert.False(IdentitySession.HasTokenHeadroom(DateTimeOffset.UnixEpoch.AddSeconds(5), DateTimeOffset.UnixEpoch, TimeSpan.FromSeconds(5)));
    }

    [Fact]
    public async Task Attempt_budget_admits_one_authority_attempt_while_active()
    {
        var http = new HttpMessageInvoker(new OriginHttpBoundary("https://127.0.0.1:1"));
        var off = new HttpRequestMessage(HttpMethod.Get, "https://authority.test/op/v1/asset");
        await Assert.ThrowsAsync<InvalidDataException>(() => http.SendAsync(off, default));
        using (new AssetHttpAttemptBudget(true))
        {
            Assert.NotNull(AssetHttpAttemptBudget.Current);
            AssetHttpAttemptBudget.Current!.Consume();
            Assert.Throws<InvalidDataException>(() => AssetHttpAttemptBudget.Current.Consume());
        }
        Assert.Null(AssetHttpAttemptBudget.Current);
        using (new AssetHttpAttemptBudget(false)) Assert.Null(AssetHttpAttemptBudget.Current);
    }

    [Fact]
    public async Task Session_needs_windows_cng_and_the_signed_authority_format_is_absent()
    {
        if (!OperatingSystem.IsWindows())
        {
            Assert.Throws<PlatformNotSupportedException>(() => new IdentitySession(Deployment()));
            await Assert.ThrowsAsync<PlatformNotSupportedException>(() =>
                IdentitySession.Restore(new IdentityChannel(new MemoryStream(), default), _ => { }, _ => { }, default));
            Assert.Throws<PlatformNotSupportedException>(() => IdentityCredentialStore.Protect([1]));
        }
        var e = Assert.Throws<NotSupportedException>(() => SignedAuthorityResponse.Parse(new byte[64], HttpStatusCode.OK,
            SignedAuthorityPurpose.Decision, Deployment(), "binding"));
        Assert.Contains("not part of this project", e.Message);
        Assert.Throws<OrdinaryWireException>(() => SignedAuthorityResponse.Parse(new byte[10], HttpStatusCode.OK,
            SignedAuthorityPurpose.Decision, Deployment(), "binding"));
        Assert.Throws<InvalidDataException>(() => DecisionCanonicalRequest.Validate(Encoding.UTF8.GetBytes("{\"a\":1,\"a\":2}"), "binding"));
    }

    [Fact]
    public void Asset_keyset_is_promoted_once_and_only_the_same_one_again()
    {
        Assert.True(AssetProtection.PromoteOnce([1, 2, 3]));
        Assert.True(AssetProtection.PromoteOnce([1, 2, 3]));
        Assert.False(AssetProtection.PromoteOnce([4]));
    }
}
