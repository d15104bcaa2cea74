/*
 * Runs an interactive OpenID Connect login through the system browser and a loopback listener,
 * then fetches provider metadata and checks JWTs against it. The fixed-settings AzureLogin
 * overload supplies the authority, scopes, a discovery callback and a browser delegate, then calls
 * the general overload. That overload prepares the login URL, hands it to the delegate, exchanges
 * the returned response for tokens and packs them with the options into an AzureLoginResult.
 * ValidateToken and ValidateSecurityToken read the authority from the result stored in a Validator
 * instance, so one must be passed to the constructor first; Discover takes its authority as an
 * argument and needs no stored result.
 */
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
    /// <summary>A finished login of <see cref="Validator.AzureLogin(string)"/> with the options it ran with.</summary>
    public sealed class AzureLoginResult(LoginResult login, OidcClientOptions originRequest)
    {
        public LoginResult Login => login;
        /// <summary>
        /// Kept so later validation can rebuild the metadata address from its Authority.
        /// </summary>
        public OidcClientOptions OriginRequest => originRequest;
        public string AccessToken => login.AccessToken;
        public string IdentityToken => login.IdentityToken;
    }

    public class Validator
    {
        /// <summary>
        /// Read only by Discover, as the RedirectUri of its options.
        /// </summary>
        private string _redirectUri;
        /// <summary>
        /// Null unless the constructor receives a result; both validation methods read
        /// OriginRequest from it, and ValidateToken also reads IdentityToken.
        /// </summary>
        private AzureLoginResult _result;

        /// <param name="redirectUri">Example:http://127.0.0.1:1042/redirect/</param>
        public Validator(string redirectUri, AzureLoginResult? result = null)
        {
            _redirectUri = redirectUri;
            _result = result;
        }

        /// <summary>
        /// Assigned as OidcClientOptions.Browser in both option setups; it opens the start URL and
        /// waits for the redirect at EndUrl.
        /// </summary>
        class CustomBrowser : IBrowser
        {
            public async Task<BrowserResult> InvokeAsync(BrowserOptions options,
                CancellationToken cancellationToken = default)
            {
                // UseShellExecute lets the operating system open the URL in the default browser
                // instead of starting it as a program.
                Process.Start(new ProcessStartInfo(options.StartUrl) { UseShellExecute = true });

                // This 120-second limit is passed to the listener as the longest wait for the
                // redirect.
                var timeout = TimeSpan.FromSeconds(120);

                // EndUrl is the redirect URI, so the listener waits on that address; using
                // disposes it once the callback result is returned.
                using var listener = new CustomRequestListener(new Uri(options.EndUrl));
                return await listener.WaitForCallbackAsync(timeout);
            }
        }

        /// <summary>
        /// Fills in fixed settings for the common authority; offline_access in the scopes asks for
        /// a refresh token.
        /// </summary>
        public static async Task<AzureLoginResult> AzureLogin(string redirectUri)
        {
            var authority = "https://login.microsoftonline.com/common/";
            var clientId = "YOUR_CLIENT_ID";
            var scopes = "offline_access openid profile email User.Read";
            var clientSecret = "";
            // Left null, so the general overload skips inspecting the token request's
            // Authorization header.
            var evaluateHeader = default(Action<AuthenticationHeaderValue>);
            // This delegate, not CustomBrowser, is what the general overload awaits to get the
            // browser result.
            Func<BrowserOptions, Task<BrowserResult>> browser = async (options) =>
            {
                Process.Start(new ProcessStartInfo(options.StartUrl) { UseShellExecute = true });

                var timeout = TimeSpan.FromSeconds(120);

                using var listener = new CustomRequestListener(new Uri(options.EndUrl));
                return await listener.WaitForCallbackAsync(timeout);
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
                    // The callback replaces the HttpClientFactory set in the general overload, so
                    // OidcClient's requests go through this client with these default headers.
                    var backchannel = new HttpClient() { BaseAddress = new Uri("http://none/") };
                    backchannel.DefaultRequestHeaders.Add("User-Agent", "HttpClient");

                    backchannel.DefaultRequestHeaders.Add("X-Project-Id", "YOUR_PROJECT_ID");
                    options.HttpClientFactory = _ => backchannel;
                    // Replaces the refresh-token handler created in the general overload with a
                    // new one.
                    options.RefreshTokenInnerHttpHandler = new HttpClientHandler();
                },
                browser
            );
        }

        /// <summary>
        /// Flow: build options, let the callback adjust them, prepare the login state, await the
        /// browser delegate, then exchange the response for tokens.
        /// </summary>
        public static async Task<AzureLoginResult> AzureLogin(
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
                    RequireAccessTokenHash = false,
                },
                FilterClaims = false,
                LoadProfile = true,
                RefreshTokenInnerHttpHandler = new HttpClientHandler(),
                HttpClientFactory = (o) => http
            };
            // Runs after the options exist and before OidcClient is built, so its changes to
            // options take effect; the request object is created here and not kept.
            discoveryDocumentRequestCallback?.Invoke(new Duende.IdentityModel.Client.DiscoveryDocumentRequest { Address = authority }, options);

            var client = new OidcClient(options);
            // The returned state carries the StartUrl plus the values ProcessResponseAsync needs
            // to match the response; prompt=select_account asks the provider to show its account
            // picker.
            var state = await client.PrepareLoginAsync(new Duende.IdentityModel.Client.Parameters { { "prompt", "select_account" } });

            // EndUrl is set to the redirect URI, which is where the delegate listens.
            var result = await browser(new BrowserOptions(state.StartUrl, options.RedirectUri));

            // Any other result type, such as a timeout or cancellation, ends in the exception
            // below carrying the browser's error text.
            if (result.ResultType == BrowserResultType.Success)
            {
                var loginResult = await client.ProcessResponseAsync(result.Response, state);

                // The delegate sees the token request's Authorization header before the lines
                // below discard the request message.
                evaluateHeader?.Invoke(loginResult.TokenResponse.HttpResponse.RequestMessage.Headers.Authorization);
                // After these three steps the returned result holds neither the HTTP headers nor
                // the request message.
                loginResult.TokenResponse.HttpResponse.Headers.Clear();
                loginResult.TokenResponse.HttpResponse.Content.Headers.Clear();
                loginResult.TokenResponse.HttpResponse.RequestMessage = null;
                return new AzureLoginResult(loginResult, options);
            }
            else
            {
                throw new Exception(result.Error);
            }
        }

        /// <summary>
        /// Fetches the provider's openid-configuration document directly.
        /// </summary>
        public async Task<OpenIdConnectConfiguration> Discover(string authority)
        {
            // GetAsync is awaited inside this block, so the client is still undisposed while the
            // retriever uses it.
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
                        RequireAccessTokenHash = false,
                    },
                    LoadProfile = true,
                    HttpClientFactory = (o) => http
                };

                var client = new OidcClient(options);

                // the discovery OidcClient runs: https, except on the loopback address
                return await OpenIdConnectConfigurationRetriever.GetAsync(
                    $"{authority.TrimEnd('/')}/.well-known/openid-configuration",
                    new HttpDocumentRetriever(http) { RequireHttps = !new Uri(authority).IsLoopback },
                    CancellationToken.None);
            }
        }

        /// <summary>
        /// Checks the given token and then the stored identity token with the same parameters; the
        /// list holds zero, one or two tokens. For example, with a valid jwtToken and an expired
        /// identity token it holds one.
        /// </summary>
        public async Task<(OpenIdConnectConfiguration config, List<SecurityToken> tokens)> ValidateToken(string jwtToken)
        {
            var configurationManager = new ConfigurationManager<OpenIdConnectConfiguration>(
                metadataAddress: $"{_result.OriginRequest.Authority.TrimEnd('/')}/.well-known/openid-configuration",
                configRetriever: new OpenIdConnectConfigurationRetriever()
            );

            var config = await configurationManager.GetConfigurationAsync();
            var tokenHandler = new System.IdentityModel.Tokens.Jwt.JwtSecurityTokenHandler();

            // The audience is not checked, so a token passes on signature, exact issuer match with
            // config.Issuer and lifetime alone.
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
            // Only SecurityTokenException is caught and logged; other exceptions leave the method.
            try
            {
                var principal = tokenHandler.ValidateToken(jwtToken, validationParameters, out SecurityToken token);
                Debug.WriteLine("VALID TOKEN: " + principal.Identity.Name);
                tokens.Add(token);
            }
            catch (SecurityTokenException)
            {
                Debug.WriteLine("INVALID TOKEN");
            }

            try
            {
                // The stored identity token is checked on every call, whatever jwtToken is.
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

        /// <summary>
        /// Unlike ValidateToken, a validation failure here throws to the caller.
        /// </summary>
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

            // Both reads only parse the string; neither checks signature or lifetime.
            var   token = tokenHandler.ReadToken(jwtToken);
            var jwtSecurityToken = tokenHandler.ReadJwtToken(jwtToken);
            // If validation fails this throws, so the return below is reached only for a token
            // that passed.
            var principal = tokenHandler.ValidateToken(jwtToken, validationParameters, out SecurityToken _);

            // An empty or missing name only changes the log line; the tuple is still returned.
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
