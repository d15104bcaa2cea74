/*
 * Signs the user in with OIDC through the system browser and signs out by opening the provider's
 * logout page. SignIn starts a local callback listener, runs LoginAsync, then awaits the listener,
 * storing the result in a static property that other classes read tokens from. SignOut takes its
 * id_token_hint from that stored result, so it relies on an earlier SignIn.
 */
using DorvoZa_Identity.Service.Oidc;
using Duende.IdentityModel.OidcClient;
using System.Diagnostics;

namespace DorvoZa_Identity.Service
{
    public class LoginService
    {
        /// <summary>
        /// Static, so every instance and other services share the latest result; it begins as an
        /// empty LoginResult.
        /// </summary>
        public static LoginResult MLoginResult { get; set; } = new LoginResult();
        private OidcClient _oidcClient;
        private HttpListenerCallback? _httpListenerCallback;

        public LoginService()
        {
            // Policy uses a nested initializer, so only this flag changes on the options' existing
            // Policy object.
            var options = new OidcClientOptions
            {
                Authority   = OidcConfig.AuthorityUri,
                ClientId    = OidcConfig.ClientId,
                Scope       = OidcConfig.Scope,
                RedirectUri = OidcConfig.CallBackUrl,
                Browser     = new SystemBrowser(),
                Policy      = { RequireAccessTokenHash = false },
            };

            _oidcClient = new OidcClient(options);
        }

        public async Task<LoginResult> SignIn()
        {
            _httpListenerCallback = new HttpListenerCallback();
            // Not awaited yet, so the listener is running while LoginAsync opens the browser.
            var httpListenerTask  = _httpListenerCallback.CreateCallbackListenerAsync();
            MLoginResult          = await _oidcClient.LoginAsync(new LoginRequest());
            await httpListenerTask;
            return MLoginResult;
        }

        public async Task SignOut()
        {
            // The home URL is escaped because it is a query-string value.
            string logoutUrl = $"{OidcConfig.LogoutUri}?id_token_hint={MLoginResult.IdentityToken}" +
                               $"&post_logout_redirect_uri={Uri.EscapeDataString(OidcConfig.HomeUrl)}";
            ProcessStartInfo sInfo = new ProcessStartInfo(logoutUrl)
            {
                UseShellExecute = true
            };
            // UseShellExecute lets the operating system open the URL in the default browser.
            Process.Start(sInfo);
        }
    }
}
