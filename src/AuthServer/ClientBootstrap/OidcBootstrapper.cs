/*
 * Signs a user in through an OpenID Connect client that uses a local HTTP listener as its browser,
 * and caches the access token. SignInAsync stores the token, GetAccessTokenAsync reuses it or
 * signs in when none is held, and SignOutAsync logs out and clears it. GetTokenAsync runs a
 * separate login around starting and stopping the listener and returns its token without caching
 * it.
 */
using Duende.IdentityModel.OidcClient;
using Microsoft.Extensions.Logging.Abstractions;
using System;
using System.Threading.Tasks;

namespace AuthServer.ClientBootstrap
{
    public class OidcBootstrapper
    {
        private readonly OidcClient _client;
        private readonly HttpListenerBrowser _browser;
        /// <summary>
        /// Null until a sign-in succeeds and again after sign-out; GetAccessTokenAsync relies on
        /// this to decide whether to log in.
        /// </summary>
        private string _accessToken;

        public OidcBootstrapper(string authority = "http://localhost:8080")
        {
            _browser = new HttpListenerBrowser();
            var options = new OidcClientOptions
            {
                Authority = authority,
                ClientId = "YOUR_CLIENT_ID",
                Scope = "openid profile offline_access kolaAPI",              
                RedirectUri = "http://localhost:7891/",
                Browser = _browser,              
                Policy = new Policy { RequireIdentityTokenSignature = true }, 
                IdentityTokenValidator = new JwtIdentityTokenValidator(),
                LoggerFactory = new NullLoggerFactory()
            };

            _client = new OidcClient(options);
        }

        public async Task SignInAsync()
        {            
            var result = await _client.LoginAsync();

            if (result.IsError)
            {
                // The exception is thrown before assignment, so any token cached earlier is kept.
                throw new Exception($"Login Failed: {result.Error}");
            }

            _accessToken = result.AccessToken;
        }

        public async Task<string> GetAccessTokenAsync()
        {
            // A held token is returned unchanged until SignOutAsync clears it.
            if (_accessToken == null)
            {
                await SignInAsync();
            }

            return _accessToken;
        }

        public async Task<string> GetTokenAsync()
        {
            // The listener runs only for the span of this one login.
            _browser.Start();
            var result = await _client.LoginAsync(new LoginRequest());
            _browser.Stop();
            return result.AccessToken;
        }

        public async Task SignOutAsync()
        {
            await _client.LogoutAsync();
            _accessToken = null;
        }
    }
}
