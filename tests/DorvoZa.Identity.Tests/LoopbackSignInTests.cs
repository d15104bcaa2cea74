using System.Net;
using Microsoft.AspNetCore.WebUtilities;

namespace DorvoZa.Identity.Tests;

/// <summary>
/// Browser sign-in with a loopback callback and PKCE (both IIdentityService clients) against the
/// provider stand-in, and the sign-in diagnostics log. The test plays the browser through
/// <see cref="IdentityBrowser.Launcher"/>; the log goes to a temporary folder.
/// </summary>
[Collection("broker")]
public sealed class LoopbackSignInTests : IDisposable
{
    readonly ProviderFixture _provider;
    readonly Action<string, string?>? _launcher = IdentityBrowser.Launcher;
    readonly string _logDir = Directory.CreateTempSubdirectory("dorvoza-diag-").FullName;
    static readonly HttpClient Browser = new();

    public LoopbackSignInTests(ProviderFixture provider)
    {
        _provider = provider;
        DiagnosticsLogger.Configure(_logDir);
    }

    public void Dispose()
    {
        IdentityBrowser.Launcher = _launcher;
        DiagnosticsLogger.Configure(null);
    }

    IdentitySignInOptions Options(double timeoutSeconds = 20) => new()
    {
        Authority = _provider.Authority,
        ClientId = "desktop",
        BrowserTimeout = TimeSpan.FromSeconds(timeoutSeconds),
    };

    /// <summary>The browser: opens the authorize page, or answers the loopback callback itself.</summary>
    static void BrowserDoes(Func<string, Dictionary<string, string>, string> target) =>
        IdentityBrowser.Launcher = (url, caller) =>
        {
            var query = QueryHelpers.ParseQuery(new Uri(url).Query).ToDictionary(p => p.Key, p => p.Value.ToString());
            _ = Task.Run(() => Browser.GetAsync(target(url, query)));
        };

    string TodaysLog() => File.ReadAllText(Path.Combine(_logDir, $"{DateTimeOffset.Now:yyyyMMdd}.log"));

    // ---- the two clients ----

    [Fact]
    public async Task Loopback_client_signs_in_at_the_provider_and_logs_only_fingerprints()
    {
        BrowserDoes((url, _) => url);
        using var client = new LoopbackHttpIdentityClient(Options());

        var user = await client.SignInAsync().WaitAsync(TimeSpan.FromSeconds(30));

        Assert.True(user.IsSuccess);
        Assert.Equal("demo-user", user.IdentityId);
        Assert.Equal("demo-user", user.DisplayName);
        Assert.NotEmpty(user.AccessToken);
        Assert.NotNull(user.RefreshToken);
        Assert.NotNull(user.IdToken);
        Assert.True(user.AccessTokenExpiresUtc > DateTimeOffset.UtcNow);

        var log = TodaysLog();
        Assert.Contains($"[SignIn] signed in, access token {DiagnosticsLogger.Fingerprint(user.AccessToken)}", log);
        Assert.DoesNotContain(user.AccessToken, log);
    }

    [Fact]
    public async Task Http_callback_client_hands_back_an_access_token_after_sign_in()
    {
        BrowserDoes((url, _) => url);
        var client = new HttpCallbackIdentityClient(Options());

        var token = await client.GetAccessTokenAsync().WaitAsync(TimeSpan.FromSeconds(30));

        Assert.NotNull(token);
        Assert.True(token.IsAuthenticated);
        Assert.Equal("demo-user", token.IdentityId);
        Assert.NotEmpty(token.AccessToken);
        await client.SignOutAsync();
    }

    // ---- provider rejections come back as an unsuccessful user ----

    [Fact]
    public async Task Provider_denial_and_a_refused_code_are_unsuccessful_results_with_a_message()
    {
        BrowserDoes((_, q) => $"{q["redirect_uri"]}?error=access_denied&error_description=user+cancelled&state={q["state"]}");
        var denied = await new LoopbackHttpIdentityClient(Options()).SignInAsync().WaitAsync(TimeSpan.FromSeconds(30));
        Assert.False(denied.IsSuccess);
        Assert.Equal("Sign-in was denied by the sign-in provider.", denied.ErrorMessage);

        BrowserDoes((_, q) => $"{q["redirect_uri"]}?code=forged&state={q["state"]}");
        var client = new HttpCallbackIdentityClient(Options());
        var forged = await client.SignInAsync().WaitAsync(TimeSpan.FromSeconds(30));
        Assert.False(forged.IsSuccess);
        Assert.Contains("invalid_grant", forged.ErrorMessage);
        Assert.Contains($"[SignIn] failed: {forged.ErrorMessage}", TodaysLog());

        var token = await client.GetAccessTokenAsync().WaitAsync(TimeSpan.FromSeconds(30));
        Assert.False(token!.IsAuthenticated);
        Assert.Empty(token.AccessToken);
    }

    // ---- local failures: timeout, cancel, disposed client ----

    [Fact]
    public async Task No_callback_before_the_timeout_throws_the_browser_exception_and_strays_get_404()
    {
        string? redirect = null;
        IdentityBrowser.Launcher = (url, _) => redirect = QueryHelpers.ParseQuery(new Uri(url).Query)["redirect_uri"];
        var signIn = new LoopbackHttpIdentityClient(Options(timeoutSeconds: 2)).SignInAsync();

        for (var i = 0; redirect is null && i < 100; i++) await Task.Delay(50);
        var stray = await Browser.GetAsync(redirect + "favicon.ico");

        Assert.Equal(HttpStatusCode.NotFound, stray.StatusCode);
        var e = await Assert.ThrowsAsync<IdentityBrowserException>(() => signIn.WaitAsync(TimeSpan.FromSeconds(30)));
        Assert.StartsWith("Sign in did not complete in the browser.", e.Message);
        Assert.Null(await new LoopbackHttpIdentityClient(Options(timeoutSeconds: 2)).GetAccessTokenAsync().WaitAsync(TimeSpan.FromSeconds(30)));
        Assert.Null(await new HttpCallbackIdentityClient(Options(timeoutSeconds: 2)).GetAccessTokenAsync().WaitAsync(TimeSpan.FromSeconds(30)));
    }

    [Fact]
    public async Task Caller_cancel_ends_the_wait_and_a_disposed_client_refuses_to_start()
    {
        IdentityBrowser.Launcher = null;
        var client = new LoopbackHttpIdentityClient(Options());
        using var cancel = new CancellationTokenSource(TimeSpan.FromMilliseconds(500));
        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => client.SignInAsync(cancel.Token));

        client.Dispose();
        await Assert.ThrowsAsync<ObjectDisposedException>(() => client.SignInAsync());
        await Assert.ThrowsAsync<ObjectDisposedException>(() => client.SignOutAsync());
        Assert.Throws<ArgumentNullException>(() => SignInSessionRunner.Run(null!));
    }

    // ---- diagnostics log ----

    [Fact]
    public void Fingerprint_is_a_12_hex_prefix_of_the_trimmed_value()
    {
        Assert.Equal("(none)", DiagnosticsLogger.Fingerprint("  "));
        Assert.Matches("^[0-9a-f]{12}$", DiagnosticsLogger.Fingerprint("secret"));
        Assert.Equal(DiagnosticsLogger.Fingerprint("secret"), DiagnosticsLogger.Fingerprint(" secret\n"));
        Assert.NotEqual(DiagnosticsLogger.Fingerprint("secret"), DiagnosticsLogger.Fingerprint("secret2"));
    }

    [Fact]
    public void Error_details_are_given_for_server_failures_only()
    {
        var server = new IdentityOperationResult
        {
            Error = "Identity server failed; contact ops@host.example for help",
            StatusCode = 500,
            TraceId = "trace-1",
            SessionFingerprint = "0123456789ab",
        };

        var details = DiagnosticsLogger.BuildErrorDetails(server)!;

        Assert.Contains("Who to contact: \"ops@host.example\"", details);
        Assert.Contains("X-Trace-Id: trace-1", details);
        Assert.Contains("Session fingerprint: 0123456789ab", details);
        Assert.NotNull(DiagnosticsLogger.BuildErrorDetails(new IdentityOperationResult { Error = "boom", FailureKind = IdentityFailureKind.ServerError, TraceId = "t" }));
        Assert.Null(DiagnosticsLogger.BuildErrorDetails(new IdentityOperationResult { Error = "boom", StatusCode = 500 }));
        Assert.Null(DiagnosticsLogger.BuildErrorDetails(new IdentityOperationResult { Error = "access_denied", StatusCode = 400, FailureKind = IdentityFailureKind.OAuth, TraceId = "t" }));
        Assert.Null(DiagnosticsLogger.BuildErrorDetails(new IdentityOperationResult { StatusCode = 500, TraceId = "t" }));
    }

    [Fact]
    public void Failure_bundle_is_logged_and_exported_to_the_desktop()
    {
        var home = Environment.GetEnvironmentVariable("HOME");
        var fakeHome = Directory.CreateTempSubdirectory("dorvoza-home-").FullName;
        Directory.CreateDirectory(Path.Combine(fakeHome, "Desktop"));
        Environment.SetEnvironmentVariable("HOME", fakeHome);
        try
        {
            var result = new IdentityOperationResult { Error = "HTTP 500 (ops@host.example)", StatusCode = 500, TraceId = "trace-2" };

            var summary = DiagnosticsLogger.CaptureForExport(result);

            var export = Assert.Single(Directory.GetDirectories(Path.Combine(fakeHome, "Desktop"), "BelvonixPlayer-diagnostics-*"));
            var bundle = File.ReadAllText(Path.Combine(export, "failure-bundle.txt"));
            Assert.Contains($"App: {AppIdentity.Version} build", bundle);
            Assert.Contains("X-Trace-Id: trace-2", bundle);
            Assert.Contains("[Bundle] OS: ", File.ReadAllText(Path.Combine(export, $"{DateTimeOffset.Now:yyyyMMdd}.log")));
            Assert.StartsWith("Who to contact: \"ops@host.example\"", summary);
            Assert.Contains(export, summary);
        }
        finally
        {
            Environment.SetEnvironmentVariable("HOME", home);
        }
    }
}
