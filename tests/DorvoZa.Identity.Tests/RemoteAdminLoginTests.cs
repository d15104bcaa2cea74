using System.Net;
using System.Text;
using System.Text.Json;
using DorvoZa.Identity.Services;
using Microsoft.AspNetCore.WebUtilities;

namespace DorvoZa.Identity.Tests;

/// <summary>
/// The remote-admin desktop login against the provider stand-in. <c>AdminConsts.AuthUrl</c> stands for the
/// hosted provider, <c>AdminConsts.Authority</c> for the own identity server; both redirect to the fixed loopback
/// callback 127.0.0.1:7979. The browser is a fake xdg-open; the test plays the user by opening the URL it got.
/// </summary>
[Collection("broker")]
public sealed class RemoteAdminLoginTests : IDisposable
{
    readonly string _authUrl = AdminConsts.AuthUrl, _authority = AdminConsts.Authority;
    readonly SystemBrowserOnPath _browser = new();
    static readonly HttpClient User = new();

    public RemoteAdminLoginTests(ProviderFixture provider)
    {
        AdminConsts.AuthUrl = provider.Authority;
        AdminConsts.Authority = provider.Authority;
    }

    public void Dispose()
    {
        _browser.Dispose();
        (AdminConsts.AuthUrl, AdminConsts.Authority) = (_authUrl, _authority);
    }

    /// <summary>Opens the URL the code gave the browser and follows the provider's redirect to the callback.</summary>
    async Task<string> SignInInBrowserAsync(Task pending)
    {
        var page = await User.GetAsync(await _browser.NextUrlAsync(pending));
        Assert.True(page.IsSuccessStatusCode);
        return await page.Content.ReadAsStringAsync();
    }

    [Fact]
    public async Task Hosted_provider_login_reads_discovery_and_signs_the_user_in_and_out()
    {
        IIdentityAuthService auth = new Auth0AuthService();

        var login = auth.LoginAsync();
        Assert.Equal("You can close this window.", await SignInInBrowserAsync(login));
        var user = await login;

        Assert.True(auth.IsAuthenticated);
        Assert.Same(user, auth.CurrentUser);
        Assert.Equal(3, user.AccessToken!.Split('.').Length);
        Assert.NotNull(user.IdToken);
        Assert.NotNull(user.RefreshToken);   // offline_access is in AdminConsts.Scopes
        await auth.LogoutAsync();
        Assert.False(auth.IsAuthenticated);
        Assert.Null(auth.CurrentUser);
    }

    [Fact]
    public async Task AuthService_sends_an_S256_challenge_and_returns_the_userinfo_claims()
    {
        var login = new Services.AuthService().LoginAsync($"{AdminConsts.AuthUrl}/authorize", $"{AdminConsts.AuthUrl}/token");
        var start = new Uri(await _browser.NextUrlAsync(login));
        var query = QueryHelpers.ParseQuery(start.Query);
        Assert.Equal(("remote-admin-desktop", "S256", AdminConsts.Auth0Callback), (query["client_id"].ToString(), query["code_challenge_method"].ToString(), query["redirect_uri"].ToString()));
        Assert.Equal(43, query["code_challenge"].ToString().Length);
        Assert.True((await User.GetAsync(start)).IsSuccessStatusCode);
        var result = await login;

        Assert.Null(result.ErrorMessage);
        Assert.Contains(result.Claims, c => c.Type == "sub" && c.Value == "demo-user");
        Assert.NotNull(result.AccessToken);
    }

    [Fact]
    public async Task AuthService_fails_when_the_redirect_carries_another_state()
    {
        var login = new Services.AuthService().LoginAsync($"{AdminConsts.AuthUrl}/authorize", $"{AdminConsts.AuthUrl}/token");
        await _browser.NextUrlAsync(login);
        await User.GetAsync($"{AdminConsts.Auth0Callback}?code=abc&state=forged");

        var result = await login;

        Assert.Equal("Authentication failed.", result.ErrorMessage);
        Assert.Null(result.AccessToken);
    }

    [Fact]
    public async Task Local_server_returns_the_code_only_for_the_expected_state()
    {
        var wrongState = Auth0LocalServer.WaitForCodeAsync("s1");
        await CallbackAsync("?code=c1&state=other");
        Assert.Null(await wrongState);

        var noCode = Auth0LocalServer.WaitForCodeAsync("s1");
        await CallbackAsync("?state=s1");
        Assert.Null(await noCode);

        var good = Auth0LocalServer.WaitForCodeAsync("s1");
        Assert.Equal("You can close this window.", await CallbackAsync("?code=c1&state=s1"));
        Assert.Equal("c1", await good);
    }

    static async Task<string> CallbackAsync(string query)
    {
        for (var i = 0; ; i++)
        {
            try { return await User.GetStringAsync(AdminConsts.Auth0Callback + query); }
            catch (HttpRequestException) when (i < 50) { await Task.Delay(50); }   // listener not started yet
        }
    }

    [Fact]
    public async Task Own_identity_server_login_goes_through_OidcClient_and_the_loopback_browser()
    {
        IIdentityAuthService auth = new IdentityServerAuthService();

        var login = auth.LoginAsync();
        Assert.Contains("sign-in complete", await SignInInBrowserAsync(login));
        var user = await login;

        Assert.True(auth.IsAuthenticated);
        Assert.NotNull(user.IdToken);
        Assert.NotNull(user.RefreshToken);
    }

    [Fact]
    public async Task Own_identity_server_login_throws_the_providers_error_and_keeps_the_previous_user()
    {
        var auth = new IdentityServerAuthService();
        var first = auth.LoginAsync();
        await SignInInBrowserAsync(first);
        var before = await first;

        var second = auth.LoginAsync();
        var state = QueryHelpers.ParseQuery(new Uri(await _browser.NextUrlAsync(second)).Query)["state"];
        await User.GetAsync($"{AdminConsts.Auth0Callback}?error=access_denied&state={state}");

        var ex = await Assert.ThrowsAsync<Exception>(() => second);
        Assert.Equal("access_denied", ex.Message);
        Assert.Same(before, auth.CurrentUser);
    }

    [Fact]
    public async Task Api_clients_read_a_login_result_or_return_the_failure_as_text()
    {
        using var listener = new HttpListener();
        listener.Prefixes.Add(AdminConsts.Auth0Callback + "/");
        listener.Start();
        var answer = Task.Run(async () =>
        {
            var ctx = await listener.GetContextAsync();
            var body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(new { AccessToken = "at", Claims = new[] { new { Type = "sub", Value = "u1" } } }));
            ctx.Response.ContentType = "application/json";
            await ctx.Response.OutputStream.WriteAsync(body);
            ctx.Response.Close();
            return ctx.Request.Headers["Accept"];
        });

        var result = await new Auth0ApiClient().LoginAsync();

        Assert.Equal(("at", "sub", "u1"), (result.AccessToken, result.Claims.Single().Type, result.Claims.Single().Value));
        Assert.Null(result.ErrorMessage);
        Assert.Contains("application/json", await answer);
        listener.Stop();

        var failed = await new Auth0ApiClient().LoginAsync();
        Assert.NotNull(failed.ErrorMessage);
        Assert.Null(failed.AccessToken);
    }
}
