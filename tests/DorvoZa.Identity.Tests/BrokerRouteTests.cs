using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.IdentityModel.Tokens;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;

namespace DorvoZa.Identity.Tests;

/// <summary>The routes of the broker host (src/Program.Broker.cs), each through the running program.</summary>
[Collection("broker")]
public class BrokerRouteTests(ProviderFixture provider)
{
    static void SeedTokens(string outDir, object tokens)
    {
        Directory.CreateDirectory(outDir);
        File.WriteAllText(Path.Combine(outDir, "tokens.json"), JsonSerializer.Serialize(tokens));
    }

    static JsonObject ReadJson(string path) => JsonNode.Parse(File.ReadAllText(path))!.AsObject();

    [Fact]
    public async Task Status_reports_the_lock_and_the_stored_tokens()
    {
        var outDir = Directory.CreateTempSubdirectory().FullName;
        SeedTokens(outDir, new { IdToken = "id", RefreshToken = (string?)null });
        await using var broker = await Broker.StartAsync(provider, outDir);

        var status = await broker.GetJsonAsync("/api/status");

        Assert.True(Guid.TryParse(status.GetProperty("instanceId").GetString(), out _));
        Assert.True(status.GetProperty("hasLock").GetBoolean());
        Assert.True(status.GetProperty("haveToken").GetBoolean());
        Assert.False(status.GetProperty("haveRefresh").GetBoolean());
    }

    [Fact]
    public async Task Settings_come_from_the_locale_translations_with_english_as_fallback()
    {
        var translations = Path.Combine(Path.GetDirectoryName(Paths.Dll(".", "DorvoZa.Identity.dll"))!, "translations", "zz.json");
        File.WriteAllText(translations, """{"show_logo":"true","logo_url":"https://127.0.0.1/brand.png"}""");
        try
        {
            await using (var broker = await Broker.StartAsync(provider, locale: "zz"))
            {
                var settings = await broker.GetJsonAsync("/api/settings");
                Assert.True(settings.GetProperty("showLogo").GetBoolean());
                Assert.Equal("https://127.0.0.1/brand.png", settings.GetProperty("logoUrl").GetString());
            }
            await using (var broker = await Broker.StartAsync(provider, locale: "qq"))
            {
                var settings = await broker.GetJsonAsync("/api/settings");
                Assert.False(settings.GetProperty("showLogo").GetBoolean());
            }
        }
        finally { File.Delete(translations); }
    }

    [Fact]
    public async Task Login_runs_the_browser_sign_in_stores_the_tokens_and_tells_the_children()
    {
        await using var broker = await Broker.StartAsync(provider);
        using var child = await broker.RegisterChildAsync();

        var reply = await broker.LoginAsync();

        Assert.StartsWith("sent: ", reply);
        var status = await broker.GetJsonAsync("/api/status");
        Assert.True(status.GetProperty("haveToken").GetBoolean());
        Assert.True(status.GetProperty("haveRefresh").GetBoolean());
        Assert.Equal("logged_in", (await child.NextAsync()).GetProperty("t").GetString());
    }

    [Fact]
    public async Task Browser_login_redirects_to_the_broker_login_page()
    {
        await using var broker = await Broker.StartAsync(provider);

        var reply = await broker.Http.GetAsync("/api/browser-login");

        Assert.Equal(HttpStatusCode.Redirect, reply.StatusCode);
        Assert.Equal($"{Broker.BaseUrl}/login", reply.Headers.Location!.ToString());
    }

    [Fact]
    public async Task Refresh_rotates_the_tokens_and_broadcasts_a_token_signed_by_the_jwks_key()
    {
        await using var broker = await Broker.StartAsync(provider);
        Assert.StartsWith("sent: ", await broker.LoginAsync());
        var before = ReadJson(Path.Combine(broker.OutDir, "tokens.json"))["RefreshToken"]!.GetValue<string>();
        using var child = await broker.RegisterChildAsync();

        var reply = await (await broker.Http.PostAsync("/api/refresh", null)).Content.ReadAsStringAsync();

        Assert.Equal("refreshed+broadcast ok", reply);
        Assert.NotEqual(before, ReadJson(Path.Combine(broker.OutDir, "tokens.json"))["RefreshToken"]!.GetValue<string>());
        var message = await child.NextAsync();
        Assert.Equal("logged_in", message.GetProperty("t").GetString());
        var token = message.GetProperty("p").GetProperty("idToken").GetString()!.Split('.');
        var key = (await broker.GetJsonAsync("/jwks.json")).GetProperty("keys")[0];
        var verifier = new Ed25519Signer();
        verifier.Init(false, new Ed25519PublicKeyParameters(Base64UrlEncoder.DecodeBytes(key.GetProperty("x").GetString())));
        var input = Encoding.ASCII.GetBytes(token[0] + "." + token[1]);
        verifier.BlockUpdate(input, 0, input.Length);
        Assert.True(verifier.VerifySignature(Base64UrlEncoder.DecodeBytes(token[2])));
        var claims = JsonNode.Parse(Base64UrlEncoder.Decode(token[1]))!;
        Assert.Equal(Broker.BaseUrl, (string?)claims["iss"]);
        Assert.Equal("demo-user", (string?)claims["sub"]);
    }

    [Fact]
    public async Task Refresh_without_a_stored_token_or_with_a_rejected_one_says_so()
    {
        await using (var broker = await Broker.StartAsync(provider))
            Assert.Equal("no refresh token", await (await broker.Http.PostAsync("/api/refresh", null)).Content.ReadAsStringAsync());

        var outDir = Directory.CreateTempSubdirectory().FullName;
        SeedTokens(outDir, new { RefreshToken = "not-issued-by-the-provider" });
        await using (var broker = await Broker.StartAsync(provider, outDir))
            Assert.StartsWith("error: ", await (await broker.Http.PostAsync("/api/refresh", null)).Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task Logout_broadcast_reaches_the_registered_children()
    {
        await using var broker = await Broker.StartAsync(provider);
        using var child = await broker.RegisterChildAsync();

        var reply = await (await broker.Http.PostAsync("/api/logout-broadcast", null)).Content.ReadAsStringAsync();

        Assert.Equal("broadcast ok", reply);
        Assert.Equal("logged_out", (await child.NextAsync()).GetProperty("t").GetString());
    }

    [Fact]
    public async Task Jwks_publishes_the_broker_signing_key()
    {
        await using var broker = await Broker.StartAsync(provider);

        var reply = await broker.Http.GetAsync("/jwks.json");
        var key = JsonDocument.Parse(await reply.Content.ReadAsStringAsync()).RootElement.GetProperty("keys")[0];

        Assert.Equal("public,max-age=300", reply.Headers.CacheControl!.ToString().Replace(" ", ""));
        Assert.Equal("OKP", key.GetProperty("kty").GetString());
        Assert.Equal("Ed25519", key.GetProperty("crv").GetString());
        Assert.Equal((string?)ReadJson(Path.Combine(broker.OutDir, "keys", "signing-ed25519.json"))["kid"], key.GetProperty("kid").GetString());
        Assert.Equal(UnixFileMode.UserRead | UnixFileMode.UserWrite, File.GetUnixFileMode(Path.Combine(broker.OutDir, "keys", "signing-ed25519.json")));
    }

    [Fact]
    public async Task Callback_answers_options_who_am_i_hello_flush_keys_and_logout()
    {
        var outDir = Directory.CreateTempSubdirectory().FullName;
        SeedTokens(outDir, new { IdToken = "id", AccessToken = "at", AccessExpUnix = 1234, RefreshToken = "rt" });
        await using var broker = await Broker.StartAsync(provider, outDir);
        using var child = await broker.RegisterChildAsync();

        var options = await broker.Http.SendAsync(new HttpRequestMessage(HttpMethod.Options, "/callback"));
        Assert.Equal(HttpStatusCode.NoContent, options.StatusCode);
        Assert.Equal("POST, OPTIONS", options.Headers.GetValues("Access-Control-Allow-Methods").Single());

        var who = JsonDocument.Parse(await (await broker.CallbackAsync("who_am_i")).Content.ReadAsStringAsync()).RootElement;
        Assert.Equal(broker.Process.Id, who.GetProperty("processId").GetInt32());
        Assert.Equal("req-1", who.GetProperty("requestId").GetString());
        Assert.True(who.GetProperty("isPrimary").GetBoolean());
        Assert.True(who.GetProperty("busyLock").GetBoolean());

        var hello = await broker.CallbackAsync("hello");
        Assert.Equal(HttpStatusCode.OK, hello.StatusCode);
        Assert.Equal(1234, JsonDocument.Parse(await hello.Content.ReadAsStringAsync()).RootElement.GetProperty("exp").GetInt64());

        Assert.Equal("flushed", await (await broker.CallbackAsync("flush_tokens")).Content.ReadAsStringAsync());
        Assert.Equal(HttpStatusCode.NoContent, (await broker.CallbackAsync("hello")).StatusCode);
        Assert.False((await broker.GetJsonAsync("/api/status")).GetProperty("haveRefresh").GetBoolean());

        var keys = JsonDocument.Parse(await (await broker.CallbackAsync("get_signing_public_keys")).Content.ReadAsStringAsync()).RootElement;
        Assert.Equal((await broker.GetJsonAsync("/jwks.json")).GetProperty("keys")[0].GetProperty("x").GetString(),
            keys.GetProperty("jwks").GetProperty("keys")[0].GetProperty("x").GetString());

        var logout = await broker.CallbackAsync("logout");
        Assert.Equal(HttpStatusCode.Accepted, logout.StatusCode);
        Assert.Equal("logged_out", (await child.NextAsync()).GetProperty("t").GetString());

        Assert.Equal(HttpStatusCode.BadRequest, (await broker.Http.PostAsync("/callback", new StringContent("{not json"))).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await broker.CallbackAsync("no_such_kind")).StatusCode);
    }

    [Fact]
    public async Task Callback_close_tells_the_children_and_ends_the_broker()
    {
        await using var broker = await Broker.StartAsync(provider);
        using var child = await broker.RegisterChildAsync();

        Assert.Equal(HttpStatusCode.Accepted, (await broker.CallbackAsync("close")).StatusCode);

        Assert.Equal("exit", (await child.NextAsync()).GetProperty("t").GetString());
        Assert.Equal(0, await broker.WaitForExitAsync());
    }

    [Fact]
    public async Task Callback_restart_with_regenerated_keys_gives_a_new_signing_key_at_the_next_start()
    {
        var outDir = Directory.CreateTempSubdirectory().FullName;
        string kid;
        await using (var broker = await Broker.StartAsync(provider, outDir))
        {
            kid = (await broker.GetJsonAsync("/jwks.json")).GetProperty("keys")[0].GetProperty("kid").GetString()!;
            Assert.Equal(HttpStatusCode.OK, (await broker.CallbackAsync("restart_with_regenerated_keys")).StatusCode);
            Assert.Equal(0, await broker.WaitForExitAsync());
        }

        await using (var broker = await Broker.StartAsync(provider, outDir))
            Assert.NotEqual(kid, (await broker.GetJsonAsync("/jwks.json")).GetProperty("keys")[0].GetProperty("kid").GetString());
    }

    [Fact]
    public async Task Callback_revoke_all_tokens_moves_the_token_epoch_on()
    {
        await using var broker = await Broker.StartAsync(provider);
        Assert.StartsWith("sent: ", await broker.LoginAsync());
        var hmac = Path.Combine(broker.OutDir, "keys", "refresh-hmac.json");
        Assert.Equal(0, (long)ReadJson(hmac)["jti_epoch"]!);

        Assert.Equal(HttpStatusCode.OK, (await broker.CallbackAsync("revoke_all_tokens")).StatusCode);

        Assert.Equal(0, await broker.WaitForExitAsync());
        Assert.Equal(1, (long)ReadJson(hmac)["jti_epoch"]!);
        Assert.NotNull(ReadJson(hmac)["k"]);
    }

    [Fact]
    public async Task A_second_start_hands_over_to_the_primary_and_exits()
    {
        await using var primary = await Broker.StartAsync(provider);
        await using var second = await Broker.StartAsync(provider, primary.OutDir, wait: false);

        Assert.Equal(0, await second.WaitForExitAsync());
        Assert.True((await primary.GetJsonAsync("/api/status")).GetProperty("hasLock").GetBoolean());
    }
}
