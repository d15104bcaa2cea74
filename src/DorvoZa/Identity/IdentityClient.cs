using System.Text.Json;
using Duende.IdentityModel;
using Duende.IdentityModel.Client;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

#if WINDOWS
#else
using System.Net;
using System.Net.Sockets;
#endif

namespace DorvoZa.Identity;

public sealed class IdentityClient
{
    private readonly IdentityConfig cfg;
    private readonly HttpClient http;
    private readonly OidcClient oidc;
    private readonly ILogger<OidcClient> logger;

    public IdentityClient(ILogger<OidcClient>? logger = null, HttpClient? httpClient = null, IdentityConfig? config = null)
    {
        cfg = config ?? IdentityConfig.Default;
        http = httpClient ?? new HttpClient();
        this.logger = logger ?? NullLogger<OidcClient>.Instance;

        var options = new OidcClientOptions
        {
            Authority = cfg.Authority,
            ClientId = cfg.ClientId,
            Scope = string.IsNullOrWhiteSpace(cfg.Scopes)
                ? "openid offline_access"
                : cfg.Scopes,
            RedirectUri = cfg.RedirectUri,
            Browser = new NoBrowser(),
            HttpClientFactory = _ => http,
            Policy = new Policy
            {
                RequireIdentityTokenSignatureValidation = true
            }
        };

        oidc = new OidcClient(options);
    }

    public async Task<LoginResult> LoginAsync(CancellationToken ct = default)
    {
        try
        {
            // Generate PKCE; PKCE persisted by caller if needed
            var state = Crypto.RandomBase64Url(16);
            var nonce = Crypto.RandomBase64Url(16);
            var codeVerifier = Crypto.RandomBase64Url(32);
            var codeChallenge = Crypto.S256(codeVerifier);

            // Discovery
            var disco = await http.GetDiscoveryDocumentAsync(oidc.Options.Authority, ct);
            if (disco.IsError)
                return LoginResult.Failure($"discovery error: {disco.Error ?? disco.ErrorDescription}");

            // Authorization request URL (minimal)
            var reqUrl = new RequestUrl(disco.AuthorizeEndpoint!);
            var url = reqUrl.CreateAuthorizeUrl(
                clientId: oidc.Options.ClientId!,
                responseType: OidcConstants.ResponseTypes.Code,
                scope: oidc.Options.Scope!,
                redirectUri: oidc.Options.RedirectUri!,
                responseMode: "query",
                state: state,
                nonce: nonce,
                codeChallenge: codeChallenge,
                codeChallengeMethod: OidcConstants.CodeChallengeMethods.Sha256,
                prompt: "none"
            );

            await Task.CompletedTask;
            return LoginResult.Failure("login flow not wired yet (open browser + capture redirect)");
        }
        catch (Exception ex)
        {
            return LoginResult.Failure(ex.Message);
        }
    }

    private sealed class NoBrowser : IBrowser
    {
        #pragma warning disable CA1063
        public Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
        {
            return Task.FromResult(new BrowserResult { Error = "No browser configured", ResultType = BrowserResultType.UnknownError });
        }
        #pragma warning restore CA1063
    }
}
