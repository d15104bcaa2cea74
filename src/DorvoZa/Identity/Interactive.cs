using System.Diagnostics;
using System.Net;
using Duende.IdentityModel.Client;
using Duende.IdentityModel.OidcClient;
using Microsoft.Extensions.Logging.Abstractions;

namespace DorvoZa.Identity
{
    public partial class Interactive
    {
        /// <summary>
        /// Starts a local HTTP callback server, opens the Keycloak authorization URL in the
        /// default browser, and exchanges the PKCE authorization code for tokens on redirect.
        /// </summary>
        private bool credentialOK = false;
        public async Task<int> InitSelection()
        {
            // 1. Create a random PKCE code verifier + challenge
            string codeVerifier = CreateCodeVerifier();
            string codeChallenge = CreateCodeChallenge(codeVerifier);
            string state = CreateState();

            // 2. Build the Keycloak authorization URL (must include scopes)
            string authUrl =
                $"{Globals.Local_authority}" +
                $"/protocol/openid-connect/auth" +
                $"?client_id={Globals.Local_client_id}" +
                $"&response_type=code" +
                $"&redirect_uri={Uri.EscapeDataString(Globals.Redirect_uri)}" +
                $"&scope={Uri.EscapeDataString(Globals.Scopes)}" +
                $"&state={state}" +
                $"&code_challenge={codeChallenge}" +
                $"&code_challenge_method=S256" +
                $"&kc_locale=pt-BR";

            // 3. Start the local HTTP callback server and wait for the redirect
            var httpListener = new HttpListener();
            httpListener.Prefixes.Add(Globals.Redirect_uri + "/");
            httpListener.Start();

            // 4. Open the system browser for login
            OpenBrowser(authUrl);

            Logger.Info("Waiting for login in browser...");
            var context = await httpListener.GetContextAsync();
            this.credentialOK = await this.InterceptCode(context, state, codeVerifier);

            if (!this.credentialOK)
            {
                context.Response.StatusCode = 400;
                context.Response.Close();
                httpListener.Stop();
                return 0;
            }
                context.Response.StatusCode = 200;
                byte[] buffer = "<h1>Login completed! You can close this tab.</h1>"u8.ToArray();
                context.Response.OutputStream.Write(buffer, 0, buffer.Length);
                context.Response.Close();
                httpListener.Stop();
                Logger.Info("Login completed successfully.");
                return 1;
        }
        
        /// <summary>
        /// Exchanges the authorization code received on the redirect for an access token and updates globals.
        /// </summary>
        private async Task<bool> InterceptCode(HttpListenerContext context, string state, string codeVerifier)
        {

             // 3. Pull the authorization code from the redirect
            string? code = context.Request.QueryString["code"];
            
            if (context.Request.QueryString["state"] != state || code == null)
               return false;


            // 4. Exchange the code for tokens using PKCE
            HttpClient httpClient = new HttpClient();
            var tokenResponse = await httpClient.RequestAuthorizationCodeTokenAsync(
                new AuthorizationCodeTokenRequest
                {
                    Code = code!,
                    CodeVerifier = codeVerifier,
                    RedirectUri = Globals.Redirect_uri,
                    Address = $"{Globals.Local_authority}/protocol/openid-connect/token",
                    ClientId = Globals.Local_client_id,

                });

            if (tokenResponse == null || tokenResponse.IsError)
            {
                Logger.Error("Token error: " + (tokenResponse == null || tokenResponse.Error == null ? "Undefined error" : tokenResponse.Error));
                return false;
            }


            // 5. Save the tokens
            Globals.Access_Token = tokenResponse.AccessToken;
            Globals.Refresh_Token = tokenResponse.RefreshToken;
            return true;
            
        }
        
        public async Task<(string, int)> GetAccessToken()
        {
            if (this.credentialOK)
            {
                return (Globals.Access_Token!, 300);
            }
            throw new Exception("Credential isn't ok!");
        }
        /// <summary>
        /// Opens the provided URL in the system's default web browser, handling cross-platform differences.
        /// </summary>
        private void OpenBrowser(string url)
        {
            if (OperatingSystem.IsWindows())
            {
                ProcessStartInfo processStartInfo = new ProcessStartInfo
                {
                    FileName = url,
                    UseShellExecute = true
                };
                Process.Start(processStartInfo);
            }
            else
            {
                try
                {
                    Process.Start("xdg-open", url);
                }
                catch (Exception ex)
                {
                    Logger.Error($"Opening browser error: {ex.Message}");
                    Logger.Info(url);
                }
            }
        }
    }
}
