using System.Net;
using System.Security.Cryptography;
using System.Text;
using DorvoZa.Identity.Client;
using DorvoZa.Identity.Client.Authentication;
using DorvoZa.Identity.Client.Credentials;
using DorvoZa.Identity.Service;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;
using Microsoft.Extensions.Logging;
using Microsoft.IdentityModel.Tokens;
using Teldevel.Identity.Client;

namespace DorvoZa.Identity.Tests;

/// <summary>The "Titanium" client/service SDK fragments, through their own public calls.</summary>
public class TitaniumClientSdkTests
{
    sealed class ListLogger<T> : ILogger<T>
    {
        public List<string> Lines { get; } = [];
        public IDisposable? BeginScope<TState>(TState state) where TState : notnull => null;
        public bool IsEnabled(LogLevel logLevel) => true;
        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
            => Lines.Add(formatter(state, exception));
    }

    sealed class Credentials(Func<Task<UserCredentials>> get) : ICredentialService
    {
        public Task<UserCredentials> GetUserCredentialsAsync() => get();
    }

    /// <summary>Plays the user: records the sign-in URL and cancels.</summary>
    sealed class CancellingBrowser : IBrowser
    {
        public string? StartUrl { get; private set; }
        public Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
        {
            StartUrl = options.StartUrl;
            return Task.FromResult(new BrowserResult { ResultType = BrowserResultType.UserCancel });
        }
    }

    static OidcClient Client(IBrowser browser) => new(new OidcClientOptions
    {
        Authority = "http://127.0.0.1:1",
        ClientId = "titanium",
        RedirectUri = "http://127.0.0.1:1/callback",
        Scope = "openid",
        Browser = browser,
        ProviderInformation = new ProviderInformation
        {
            IssuerName = "http://127.0.0.1:1",
            AuthorizeEndpoint = "http://127.0.0.1:1/authorize",
            TokenEndpoint = "http://127.0.0.1:1/token",
            KeySet = new Duende.IdentityModel.Jwk.JsonWebKeySet(),
        },
    });

    [Fact]
    public async Task Client_boot_signs_in_with_hint_password_and_silent_prompt()
    {
        var browser = new CancellingBrowser();
        var logger = new ListLogger<ClientApp>();
        var app = new ClientApp(logger, new Credentials(() => Task.FromResult(new UserCredentials("ann", "s3cret"))), Client(browser));

        await app.BootAsync([]);

        var query = System.Web.HttpUtility.ParseQueryString(new Uri(browser.StartUrl!).Query);
        Assert.Equal("ann", query["login_hint"]);
        Assert.Equal("s3cret", query["password"]);
        Assert.Equal("none", query["prompt"]);
        Assert.Contains(logger.Lines, l => l.StartsWith("Authentication error: UserCancel"));
        Assert.Equal("Application exiting", logger.Lines[^1]);
    }

    [Fact]
    public async Task Client_boot_logs_network_and_unexpected_failures_of_the_credential_step()
    {
        var network = new ListLogger<ClientApp>();
        var unexpected = new ListLogger<ClientApp>();

        await new ClientApp(network, new Credentials(() => throw new HttpRequestException("offline")), Client(new CancellingBrowser())).BootAsync([]);
        await new ClientApp(unexpected, new Credentials(() => throw new IOException("disk")), Client(new CancellingBrowser())).BootAsync([]);

        Assert.Contains("Network error: offline", network.Lines);
        Assert.Contains("Unexpected error: disk", unexpected.Lines);
        Assert.Equal("Application exiting", network.Lines[^1]);
    }

    [Fact]
    public async Task Service_boot_serves_http1_on_the_port_of_its_base_url()
    {
        var port = Paths.FreePort();
        var logger = new ListLogger<ServiceApp>();
        var app = new ServiceApp(new ConfigOptions { BaseUrl = $"https://127.0.0.1:{port}/" }, logger);

        _ = Task.Run(() => app.BootAsync([]));

        using var http = new HttpClient();
        HttpResponseMessage? response = null;
        for (var i = 0; i < 100 && response is null; i++)
        {
            try { response = await http.GetAsync($"http://127.0.0.1:{port}/"); }
            catch (HttpRequestException) { await Task.Delay(100); }
        }
        Assert.Equal(HttpStatusCode.NotFound, response!.StatusCode);
        Assert.Equal(HttpVersion.Version11, response.Version);
        Assert.Contains("Application initialized", logger.Lines);
    }

    [Fact]
    public void Deep_link_callback_without_a_listener_is_dropped()
    {
        Assert.True(DeepLink.Callback("titanium://callback?code=1").IsCompletedSuccessfully);
        Assert.True(DeepLink.Callback(null).IsCompletedSuccessfully);
    }

    [Fact]
    public void Pkce_challenge_is_the_unpadded_base64url_sha256_of_the_verifier()
    {
        var verifier = "dBjftJeZ4CVP-mJ92IN1lHuZo8cYF4fQFMnUOBNRy-E+/";

        var challenge = PKCE.CreateCodeChallenge(verifier);

        Assert.Equal(Base64UrlEncoder.Encode(SHA256.HashData(Encoding.UTF8.GetBytes(verifier))), challenge);
        Assert.Equal(43, challenge.Length);
    }

    sealed class RecordingSettings : AuthenticationSettings
    {
        public string? Opened { get; private set; }
        public override void OpenPage(string url) => Opened = url;
    }

    [Fact]
    public async Task Ui_opens_the_page_through_the_settings_and_refuses_a_blank_url()
    {
        var settings = new RecordingSettings();
        var ui = new AuthenticationUi(settings);

        await ui.OpenPageAsync("http://127.0.0.1/login", CancellationToken.None);

        Assert.Equal("http://127.0.0.1/login", settings.Opened);
        // The check runs before any task is made, so the call itself throws.
        Assert.IsType<ArgumentException>(Record.Exception(() => { _ = ui.OpenPageAsync(" ", CancellationToken.None); }));
    }

    [Fact]
    public void Log_output_start_sets_the_level_and_drops_the_output()
    {
        ClientLogOutput.LogOutput = new AuthenticationLogger(new ListLogger<object>());

        ClientLogOutput.Start(LogLevel.Debug);

        Assert.Equal(LogLevel.Debug, ClientLogOutput.LogOutputLevel);
        Assert.Null(ClientLogOutput.LogOutput);
    }
}
