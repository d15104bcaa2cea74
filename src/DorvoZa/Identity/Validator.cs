using System.Diagnostics;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Claims;
using System.Text.Encodings.Web;
using System.Text.Json;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Server.Kestrel.Https;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.IdentityModel.Protocols;
using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.Identity
{
    public class Validator
    {
        private string _redirectUri;
        private AuthenticationResult _result;

        /// <param name="redirectUri">Example:http://127.0.0.1:1042/redirect/</param>
        public Validator(string redirectUri)
        {
            _redirectUri = redirectUri;
        }

        class CustomBrowser : IBrowser
        {
            public async Task<BrowserResult> InvokeAsync(BrowserOptions options,
                CancellationToken cancellationToken = default)
            {
                Process.Start(new ProcessStartInfo(options.StartUrl) { UseShellExecute = true });

                var timeout = TimeSpan.FromSeconds(120);

                using var listener = new CustomRequestListener(new Uri(options.EndUrl));
                return await listener.WaitForCallbackAsync(timeout);
            }
        }

        public static async Task<AuthenticationResult> AzureLogin(string redirectUri)
        {
            var authority = "https://login.microsoftonline.com/common/";
            var clientId = "YOUR_CLIENT_ID";
            var scopes = "offline_access openid profile email User.Read";
            var clientSecret = "";
            var evaluateHeader = default(Action<AuthenticationHeaderValue>);
            Func<BrowserOptions, Task<BrowserResult>> browser = async (options) =>
            {
                Process.Start(new ProcessStartInfo(options.StartUrl) { UseShellExecute = true });

                var timeout = TimeSpan.FromSeconds(120);

                using var listener = new CustomRequestListener(new Uri(options.EndUrl));
                var result = await listener.WaitForCallbackAsync(timeout);
                return result;
            };

            return await Validator.AzureLogin(
                authority,
                clientId,
                clientSecret,
                redirectUri,
                scopes,
                evaluateHeader,
                (config, options) =>
                {
                    options.Backchannel = new HttpClient() { BaseAddress = new Uri("http://none/") };
                    options.Backchannel.DefaultRequestHeaders.Add("User-Agent", "HttpClient");

                    options.Backchannel.DefaultRequestHeaders.Add("X-Project-Id", "YOUR_PROJECT_ID");
                    options.RefreshTokenInnerHttpHandler = new HttpClientHandler();
                },
                browser
            );
        }

        public static async Task<AuthenticationResult> AzureLogin(
            string authority,
            string clientId,
            string clientSecret,
            string redirectUri,
            string scopes,
            Action<AuthenticationHeaderValue>? evaluateHeader,
            Action<Duende.IdentityModel.Client.DiscoveryDocumentRequest, OidcClientOptions> discoveryDocumentRequestCallback,
            Func<BrowserOptions, Task<BrowserResult>> browser)
        {
            using HttpClient http = new HttpClient();
            //http://127.0.0.1:1042/redirect/

            var options = new OidcClientOptions
            {
                Authority = authority,
                ClientId = clientId,
                ClientSecret = clientSecret,
                Scope = scopes,
                RedirectUri = redirectUri,
                Browser = new CustomBrowser(),
                Policy = new Policy()
                {
                    RequireIdentityTokenBinding = false,
                    RequireAccessTokenBinding = false,
                },
                FilterClaims = false,
                LoadProfile = true,
                RefreshTokenInnerHttpHandler = new HttpClientHandler(),
                Backchannel = new HttpClient(),
                HttpClientFactory = (o) => http,
                DiscoveryDocumentRequestCallback = discoveryDocumentRequestCallback
            };

            var client = new OidcClient(options);
            var state = await client.PrepareLoginAsync(invocationParameters: new(), extraParameters: new() { { "prompt", "select_account" } });

            var result = await browser(new BrowserOptions(state.StartUrl, options.RedirectUri));

            if (result.ResultType == BrowserResultType.Success)
            {
                var loginResult = await client.ProcessResponseAsync(result.Response, state);

                evaluateHeader?.Invoke(loginResult.TokenResponse.HttpResponse.RequestMessage.Headers.Authorization);
                loginResult.TokenResponse.HttpResponse.Headers.Clear();
                loginResult.TokenResponse.HttpResponse.Content.Headers.Clear();
                loginResult.TokenResponse.HttpResponse.RequestMessage = null;
                return loginResult;
            }
            else
            {
                throw new Exception(result.Error);
            }
        }

        public async Task<OpenIdConnectConfiguration> Discover(string authority)
        {
            using (HttpClient http = new HttpClient())
            {
                //http://127.0.0.1:1042/redirect/

                var options = new OidcClientOptions
                {
                    Authority = authority,
                    Scope = "offline_access openid profile email User.Read",
                    RedirectUri = _redirectUri,
                    Browser = new CustomBrowser(),
                    Policy = new Policy()
                    {
                        RequireIdentityTokenBinding = false,
                        RequireAccessTokenBinding = false,
                    },
                    LoadProfile = true,
                    Backchannel = new HttpClient(),
                    HttpClientFactory = (o) => http
                };

                var client = new OidcClient(options);

                return await client.ConfigureAsync();
            }
        }

        public async Task<(OpenIdConnectConfiguration config, List<SecurityToken> tokens)> ValidateToken(string jwtToken)
        {
            var configurationManager = new ConfigurationManager<OpenIdConnectConfiguration>(
                metadataAddress: $"{_result.OriginRequest.Authority.TrimEnd('/')}/.well-known/openid-configuration",
                configRetriever: new OpenIdConnectConfigurationRetriever()
            );

            var config = await configurationManager.GetConfigurationAsync();
            var tokenHandler = new System.IdentityModel.Tokens.Jwt.JwtSecurityTokenHandler();

            var validationParameters = new TokenValidationParameters
            {
                ValidateIssuerSigningKey = true,
                IssuerSigningKeys = config.SigningKeys, // Public keys
                ValidIssuer = config.Issuer,
                ValidateIssuer = true,
                ValidateAudience = false,
                ValidateLifetime = true,

            };

            var tokens = new List<SecurityToken>();
            try
            {
                var principal = tokenHandler.ValidateToken(_result.AccessToken, validationParameters, out SecurityToken token);
                Debug.WriteLine("VALID TOKEN: " + principal.Identity.Name);
                tokens.Add(token);
            }
            catch (SecurityTokenException)
            {
                Debug.WriteLine("INVALID TOKEN");
            }

            try
            {
                var principal = tokenHandler.ValidateToken(_result.IdentityToken, validationParameters, out SecurityToken token);
                Debug.WriteLine("VALID TOKEN: " + principal.Identity.Name);
                tokens.Add(token);
            }
            catch (SecurityTokenException)
            {
                Debug.WriteLine("INVALID TOKEN");
            }

            return (config, tokens);
        }

        public async Task<(OpenIdConnectConfiguration config, SecurityToken token, System.IdentityModel.Tokens.Jwt.JwtSecurityToken jwtSecurityToken)> ValidateSecurityToken(string jwtToken)
        {
            var configurationManager = new ConfigurationManager<OpenIdConnectConfiguration>(
                metadataAddress: $"{_result.OriginRequest.Authority.TrimEnd('/')}/.well-known/openid-configuration",
                configRetriever: new OpenIdConnectConfigurationRetriever()
            );

            var config = await configurationManager.GetConfigurationAsync();
            var tokenHandler = new System.IdentityModel.Tokens.Jwt.JwtSecurityTokenHandler();

            var validationParameters = new TokenValidationParameters
            {
                ValidateIssuerSigningKey = true,
                IssuerSigningKeys = config.SigningKeys, // Public keys
                ValidIssuer = config.Issuer,
                ValidateAudience = false,
                ValidateLifetime = true,
                ValidateIssuer = true
            };

            var   token = tokenHandler.ReadToken(jwtToken);
            var jwtSecurityToken = tokenHandler.ReadJwtToken(jwtToken);
            var principal = tokenHandler.ValidateToken(jwtToken, validationParameters, out SecurityToken _);

            if (principal.Identity?.Name?.Length>0)
            {
                Debug.WriteLine("VALID TOKEN: " + principal.Identity.Name);
            }
            else
            {
                Debug.WriteLine("INVALID TOKEN");
            }

            return (config,token, jwtSecurityToken);
        }
    }
}
