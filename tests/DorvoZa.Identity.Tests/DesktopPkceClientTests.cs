using Microsoft.Extensions.Logging.Abstractions;

namespace DorvoZa.Identity.Tests;

/// <summary>The desktop PKCE client's pieces (src/DorvoZa/Identity).</summary>
[Collection("broker")]
public class DesktopPkceClientTests(ProviderFixture provider)
{
    static async Task<IdentityCallbackResult> Redirect(string query, CancellationToken cancel = default)
    {
        await using var server = new IdentityServer(NullLogger.Instance);
        var wait = server.WaitForCallbackAsync(cancel);
        if (query.Length > 0)
        {
            using var browser = new HttpClient();
            (await browser.GetAsync(IdentityConfig.RedirectUri + query)).EnsureSuccessStatusCode();
        }
        return await wait.WaitAsync(TimeSpan.FromSeconds(20));
    }

    [Fact]
    public async Task Identity_server_hands_back_the_code_or_the_idp_error()
    {
        Assert.Equal("abc", (await Redirect("?code=abc&state=s")).Code);

        var denied = await Redirect("?error=access_denied&error_description=user+said+no");
        Assert.Null(denied.Code);
        Assert.Equal("access_denied", denied.Error);
        Assert.Equal("access_denied: user said no", denied.ErrorMessage);

        Assert.Equal("missing_code", (await Redirect("?state=s")).Error);

        // a busy port fails the first login; the next one, once the port is free, gets its code
        await using var server = new IdentityServer(NullLogger.Instance);
        using (var busy = new System.Net.HttpListener())
        {
            busy.Prefixes.Add(IdentityConfig.RedirectUri);
            busy.Start();
            await Assert.ThrowsAsync<System.Net.HttpListenerException>(() => server.WaitForCallbackAsync());
        }
        var again = server.WaitForCallbackAsync();
        (await new HttpClient().GetAsync(IdentityConfig.RedirectUri + "?code=abc")).EnsureSuccessStatusCode();
        Assert.Equal("abc", (await again.WaitAsync(TimeSpan.FromSeconds(20))).Code);
    }

    [Fact]
    public async Task Identity_server_wait_ends_when_the_caller_cancels()
    {
        using var cancel = new CancellationTokenSource(TimeSpan.FromMilliseconds(300));

        var result = await Redirect("", cancel.Token);

        Assert.Equal(nameof(IdentityError.Cancelled), result.Error);
        Assert.Equal("The login process was cancelled by you.", result.ErrorMessage);

        await using var server = new IdentityServer(NullLogger.Instance);
        Assert.Equal("The login process expired after 30 seconds. Please restart login.", (await server.WaitForCallbackAsync()).ErrorMessage);
        var again = server.WaitForCallbackAsync();   // a new login on the still-running listener
        (await new HttpClient().GetAsync(IdentityConfig.RedirectUri + "?code=abc")).EnsureSuccessStatusCode();
        Assert.Equal("abc", (await again.WaitAsync(TimeSpan.FromSeconds(20))).Code);
    }

    [Fact]
    public async Task Authentication_login_takes_the_callback_then_stops_on_the_request_no_caller_sets()
    {
        using var browser = new SystemBrowserOnPath();
        var login = new Authentication(provider.Authority, "desk", NullLogger.Instance).LoginAsync();

        var page = await new HttpClient().GetAsync(await browser.NextUrlAsync(login));   // redirected to localhost:7890/callback

        Assert.True(page.IsSuccessStatusCode);
        await Assert.ThrowsAsync<NullReferenceException>(() => login.WaitAsync(TimeSpan.FromSeconds(20)));   // SystemBrowser.Req
    }

    [Fact]
    public void Pkce_challenge_is_the_s256_of_the_verifier()
    {
        // BASE64URL(SHA256(ASCII(verifier))), no padding
        Assert.Equal("90EpwHQr_xi9uDtjYyz5mq9Z4RekugHRqg5ijpXC3FQ", PkceHelper.CreateCodeChallenge("dBjftJeZ4CVP-mB92K27uhbUJU1p1r_wW-gFWFOEjXk"));

        var pkce = PkceHelper.NewPkce();
        Assert.Equal(67, pkce.Verifier.Length);
        Assert.Equal(PkceHelper.CreateCodeChallenge(pkce.Verifier), pkce.Challenge);
        Assert.NotEqual(pkce.State, PkceHelper.NewPkce().State);

        var fromRoots = PkceHelper.CreateVerifierFromRoots("layer", "root");
        Assert.Equal(fromRoots, PkceHelper.CreateVerifierFromRoots("layer", "root"));
        Assert.NotEqual(fromRoots, PkceHelper.CreateVerifierFromRoots("layerroot", ""));
    }
}
