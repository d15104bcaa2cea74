using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using DorvoZa.Identity.Auth;
using DorvoZa.Identity.Download.Google;
using DorvoZa.Identity.Download.Models;
using DorvoZa.Identity.Download.Services;
using DorvoZa.Identity.Play;
using DorvoZa.Identity.Security;
using Konscious.Security.Cryptography;

namespace DorvoZa.Identity.Tests;

/// <summary>Google ID-token exchange, OAuth error parsing, Sheets code receipt, CSRF/PKCE stores.</summary>
[Collection("broker")]
public class GoogleSignInTests(ProviderFixture provider)
{
    const string Nonce = "00112233445566778899aabbccddeeff";

    /// <summary>The proof as the proxy must recompute it (Security.cs header comment), written independently.</summary>
    static string ExpectedProof(string token, string body)
    {
        using var argon = new Argon2id(Encoding.ASCII.GetBytes(Nonce))
        {
            Salt = [.. Encoding.UTF8.GetBytes("BBCV1-argon2-salt-v1"), .. Convert.FromHexString(Nonce)],
            Iterations = 2, MemorySize = 19 * 1024, DegreeOfParallelism = 1,
        };
        byte[] material = [.. argon.GetBytes(32), .. Encoding.UTF8.GetBytes("BBCV1-nonce-v1"),
            .. SHA256.HashData(Encoding.UTF8.GetBytes(token)), .. Encoding.UTF8.GetBytes(";POST;/auth/exchange;"),
            .. SHA256.HashData(Encoding.UTF8.GetBytes(body))];
        return Convert.ToHexStringLower(SHA256.HashData(material));
    }

    // ---- ExchangeService.ExchangeAsync ----

    [Fact]
    public async Task Exchange_sends_nonce_proof_and_fingerprint_and_returns_the_session()
    {
        using var proxy = new LocalHttpServer((ctx, body) => ctx.Request.Url!.AbsolutePath switch
        {
            "/auth/nonce" => LocalHttpServer.Reply(ctx, 200, new { nonce = Nonce }),
            _ => ctx.Request.Headers["X-Client-Nonce-Proof"] == ExpectedProof("google-id-token", body)
                ? LocalHttpServer.Reply(ctx, 200, new { sessionToken = "sess", accounts = new[] { "a", "b" }, expiresAt = "2030-01-02T03:04:05Z" })
                : LocalHttpServer.Reply(ctx, 401),
        });

        var result = await new ExchangeService().ExchangeAsync(proxy.Url, "google-id-token", CancellationToken.None);

        Assert.NotNull(result);
        Assert.Equal("sess", result.SessionToken);
        Assert.Equal(new[] { "a", "b" }, result.AccountIds);
        Assert.Equal("a", result.PrimaryAccountId);
        Assert.Equal(new DateTimeOffset(2030, 1, 2, 3, 4, 5, TimeSpan.Zero), result.ExpiresAt);
        var exchange = proxy.Requests.Single(r => r.Path == "/auth/exchange");
        Assert.Equal("Bearer google-id-token", exchange.Headers["Authorization"]);
        Assert.Equal(Nonce, exchange.Headers["X-Client-Nonce"]);
        Assert.Equal(ExchangeService.ClientFingerprintHex, exchange.Headers["X-Client-Fingerprint"]);
        Assert.Equal(Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes("google-id-token"))),
            JsonNode.Parse(exchange.Body)!["hint"]!.GetValue<string>());
    }

    [Theory]
    [InlineData(401, true)]
    [InlineData(403, true)]
    [InlineData(429, true)]
    [InlineData(503, false)]
    public async Task Exchange_failure_status_marks_only_401_403_429_as_rejected(int status, bool rejected)
    {
        using var proxy = new LocalHttpServer((ctx, _) => ctx.Request.Url!.AbsolutePath == "/auth/nonce"
            ? LocalHttpServer.Reply(ctx, 200, new { nonce = Nonce })
            : LocalHttpServer.Reply(ctx, status));

        var result = await new ExchangeService().ExchangeAsync(proxy.Url, "t", CancellationToken.None);

        Assert.NotNull(result);
        Assert.Null(result.SessionToken);
        Assert.Equal(rejected, result.AuthRejected);
    }

    [Fact]
    public async Task Exchange_nonce_errors_give_rejected_result_or_null()
    {
        using var rejecting = new LocalHttpServer((ctx, _) => LocalHttpServer.Reply(ctx, 401));
        using var failing = new LocalHttpServer((ctx, _) => LocalHttpServer.Reply(ctx, 500));

        var rejected = await new ExchangeService().ExchangeAsync(rejecting.Url, "t", CancellationToken.None);
        var unavailable = await new ExchangeService().ExchangeAsync(failing.Url, "t", CancellationToken.None);

        Assert.True(rejected!.AuthRejected);
        Assert.DoesNotContain(rejecting.Requests, r => r.Path == "/auth/exchange");
        Assert.Null(unavailable);
    }

    [Fact]
    public async Task Exchange_with_a_nonce_that_is_not_hex_fails_in_the_solve()
    {
        using var proxy = new LocalHttpServer((ctx, _) => LocalHttpServer.Reply(ctx, 200, new { nonce = "not-hex" }));

        await Assert.ThrowsAsync<FormatException>(() => new ExchangeService().ExchangeAsync(proxy.Url, "t", CancellationToken.None));
    }

    // ---- ClientNonce.FetchAsync ----

    [Fact]
    public async Task Nonce_fetch_retries_one_401_then_takes_the_nonce()
    {
        var calls = 0;
        using var proxy = new LocalHttpServer((ctx, _) => Interlocked.Increment(ref calls) == 1
            ? LocalHttpServer.Reply(ctx, 401)
            : LocalHttpServer.Reply(ctx, 200, new { nonce = Nonce }));

        var (challenge, _) = await ClientNonce.FetchAsync(proxy.Url, "t", CancellationToken.None);

        Assert.Equal(Nonce, challenge!.Nonce);
        Assert.Equal(2, calls);
        Assert.All(proxy.Requests, r => Assert.Equal(ExchangeService.ClientFingerprintHex, r.Headers["X-Client-Fingerprint"]));
    }

    [Fact]
    public async Task Nonce_fetch_classifies_failures()
    {
        using var twice401 = new LocalHttpServer((ctx, _) => LocalHttpServer.Reply(ctx, 401));
        using var backOff = new LocalHttpServer((ctx, _) => { ctx.Response.AddHeader("Retry-After", "60"); return LocalHttpServer.Reply(ctx, 401); });
        using var serverError = new LocalHttpServer((ctx, _) => LocalHttpServer.Reply(ctx, 502));
        using var emptyNonce = new LocalHttpServer((ctx, _) => LocalHttpServer.Reply(ctx, 200, new { nonce = "" }));

        Assert.Equal((null, ClientNonce.NonceError.Rejected), await ClientNonce.FetchAsync(twice401.Url, "t", CancellationToken.None));
        Assert.Equal(2, twice401.Requests.Count);
        Assert.Equal((null, ClientNonce.NonceError.ExchangeRetry), await ClientNonce.FetchAsync(backOff.Url, "t", CancellationToken.None));
        Assert.Equal((null, ClientNonce.NonceError.Unavailable), await ClientNonce.FetchAsync(serverError.Url, "t", CancellationToken.None));
        Assert.Single(serverError.Requests);
        Assert.Equal((null, ClientNonce.NonceError.Unavailable), await ClientNonce.FetchAsync(emptyNonce.Url, "t", CancellationToken.None));
        Assert.Equal((null, ClientNonce.NonceError.Unavailable), await ClientNonce.FetchAsync($"http://127.0.0.1:{Paths.FreePort()}/", "t", CancellationToken.None));
    }

    // ---- OAuthError.TryParse ----

    [Theory]
    [InlineData("""{"error":"invalid_grant","error_description":"Token has been expired or revoked."}""", true, false)]
    [InlineData("""{"error":"unauthorized_client"}""", true, false)]
    [InlineData("""{"error":"invalid_client"}""", false, true)]
    [InlineData("""{"error":"temporarily_unavailable"}""", false, false)]
    [InlineData("{}", false, false)]
    public void OAuthError_parse_classifies_permanent_and_client_problems(string body, bool permanent, bool clientProblem)
    {
        var error = OAuthError.TryParse(body);

        Assert.NotNull(error);
        Assert.Equal(permanent, error.IsPermanent);
        Assert.Equal(clientProblem, error.IsClientAuthProblem);
    }

    [Theory]
    [InlineData(null)]
    [InlineData("  ")]
    [InlineData("null")]
    [InlineData("<html>503</html>")]
    public void OAuthError_parse_gives_null_for_empty_or_bad_bodies(string? body) => Assert.Null(OAuthError.TryParse(body));

    [Fact]
    public void OAuthError_parse_keeps_the_description_for_the_revoked_exception()
    {
        var error = OAuthError.TryParse("""{"error":"invalid_grant","error_description":"revoked"}""");

        var exception = new RefreshTokenRevokedException(error);

        Assert.Equal("revoked", exception.Error!.ErrorDescription);
    }

    // ---- AuthenticationCodeReceiptHandler / GoogleAccessToken ----

    [Fact]
    public async Task Code_receipt_route_answers_on_the_running_broker()
    {
        await using var broker = await Broker.StartAsync(provider);

        var blank = await broker.Http.PostAsync("/api/authentication-code-receipt",
            new StringContent("""{"cmdName":" ","authenticationUrl":"http://localhost:4000/?code=c&state=s&code_verifier=v"}""", Encoding.UTF8, "application/json"));
        var badUrl = await broker.Http.PostAsync("/api/authentication-code-receipt",
            new StringContent("""{"cmdName":"google-spreadsheet-download","authenticationUrl":"http://localhost:4000/?state=s"}""", Encoding.UTF8, "application/json"));

        Assert.Equal(HttpStatusCode.OK, blank.StatusCode);
        var json = JsonNode.Parse(await blank.Content.ReadAsStringAsync())!;
        Assert.False(json["isSuccess"]!.GetValue<bool>());
        Assert.Equal("機能名の通知が受け取れない。処理中止", json["message"]!.GetValue<string>());
        Assert.Equal(HttpStatusCode.InternalServerError, badUrl.StatusCode);
    }

    [Fact]
    public async Task Code_receipt_exchanges_the_code_and_stores_the_tokens()
    {
        var outDir = Directory.CreateTempSubdirectory().FullName;
        using var google = new LocalHttpServer((ctx, _) =>
            LocalHttpServer.Reply(ctx, 200, new { access_token = "ya29.at", refresh_token = "1//rt", expires_in = 3599 }));
        Environment.SetEnvironmentVariable("DORVOZA_IDENTITY_OUT_DIR", outDir);
        Environment.SetEnvironmentVariable("DORVOZA_GOOGLE_TOKEN_URL", google.Url + "token");

        var result = await AuthenticationCodeReceiptHandler.ReceiveAsync(new AuthenticationCodeReceiptRequest
        {
            CmdName = "anything",
            AuthenticationUrl = "http://localhost:4000/?code=4%2F0Ab&state2=st&code_verifier=ver",
        });

        Assert.Equal(new AuthenticationCodeReceiptResult(true, ""), result);
        var form = System.Web.HttpUtility.ParseQueryString(google.Requests.Single().Body);
        Assert.Equal("authorization_code", form["grant_type"]);
        Assert.Equal("4/0Ab", form["code"]);
        Assert.Equal("ver", form["code_verifier"]);
        Assert.Equal("http://localhost:4000/", form["redirect_uri"]);
        var saved = JsonNode.Parse(File.ReadAllText(Path.Combine(outDir, "authentication-tokens", "google-spreadsheet-download.json")))!;
        Assert.Equal("1//rt", saved["refresh_token"]!.GetValue<string>());
        Assert.Equal("YOUR_SPREADSHEET_ID", saved["spreadsheetPageId"]!.GetValue<string>());
        Assert.Equal("st", saved["state"]!.GetValue<string>());
    }

    [Theory]
    [InlineData("http://localhost:4000/?state=s&code_verifier=v")]
    [InlineData("http://localhost:4000/?code=c&code_verifier=v")]
    [InlineData("http://localhost:4000/?code=c&state=s")]
    public async Task Code_receipt_rejects_a_url_missing_a_parameter(string url)
    {
        await Assert.ThrowsAsync<GoogleAuthenticationUrlException>(() => GoogleAccessToken.HandleAuthenticationCodeAsync(
            cmdName: "c", spreadsheetPageId: "p", authenticationUrl: url));
    }

    [Fact]
    public async Task Code_receipt_surfaces_a_token_endpoint_refusal()
    {
        using var google = new LocalHttpServer((ctx, _) => LocalHttpServer.Reply(ctx, 400, new { error = "invalid_grant" }));
        Environment.SetEnvironmentVariable("DORVOZA_GOOGLE_TOKEN_URL", google.Url + "token");

        await Assert.ThrowsAsync<HttpRequestException>(() => AuthenticationCodeReceiptHandler.ReceiveAsync(new AuthenticationCodeReceiptRequest
        {
            CmdName = "x",
            AuthenticationUrl = "http://localhost:4000/?code=c&state=s&code_verifier=v",
        }));
    }

    // ---- CsrfTokenService / ServiceAccountTokenService ----

    [Fact]
    public void Csrf_session_token_is_single_use_and_a_wrong_guess_does_not_spend_it()
    {
        using var service = new CsrfTokenService();
        var session = service.CreateSession();

        Assert.False(service.VerifyCsrfToken(session.SessionId, "wrong"));
        Assert.False(service.VerifyCsrfToken(null, session.CsrfToken));
        Assert.True(service.VerifyCsrfToken(session.SessionId, session.CsrfToken));
        Assert.False(service.VerifyCsrfToken(session.SessionId, session.CsrfToken));
    }

    [Fact]
    public void Csrf_service_keeps_a_verifier_for_one_take()
    {
        using var service = new CsrfTokenService();
        var verifier = CsrfTokenService.GenerateCodeVerifier();
        var id = service.StoreCodeVerifier(verifier);

        Assert.Equal(43, verifier.Length);
        Assert.Equal(verifier, service.TakeCodeVerifier(id));
        Assert.Null(service.TakeCodeVerifier(id));
    }

    [Fact]
    public void Service_account_store_keeps_csrf_tokens_but_hands_verifiers_out_once()
    {
        var token = ServiceAccountTokenService.StoreCsrfToken()!;
        var verifier = ServiceAccountTokenService.StoreCodeVerifier()!;

        Assert.True(ServiceAccountTokenService.IsCsrfTokenCleared(token));
        Assert.True(ServiceAccountTokenService.IsCsrfTokenCleared(token));
        Assert.False(ServiceAccountTokenService.IsCsrfTokenCleared("unknown"));
        Assert.Equal(128, verifier.Length);
        Assert.Equal(verifier, ServiceAccountTokenService.TakeCodeVerifier(verifier));
        Assert.Null(ServiceAccountTokenService.TakeCodeVerifier(verifier));
    }
}
