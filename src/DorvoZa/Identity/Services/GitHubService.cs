/*
 * Builds and caches the HttpClient used for API calls, and rebuilds it only when the proxy URL,
 * username or password in AppSettings changes. Each new client sends an app-name/version
 * User-Agent, a stable machine-id header and a version header, and defaults to HTTP/1.1. It also
 * sends an authority header when one is configured.
 */
using System;
using System.IO.Compression;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using DorvoZa.Core.Interfaces;
using DorvoZa.Core.Models;
using DorvoZa.Identity.Security;
using DorvoZa.Common.Models;
using DorvoZa.Common;

using Duende.IdentityModel.OidcClient.Browser;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.DPoP;
using Duende.IdentityModel.OidcClient.Infrastructure;
using Duende.IdentityModel.OidcClient.Results;

namespace DorvoZa.Identity.Services
{
    public partial class GitHubService : IGitHubService
    {
        // These are constants that don't change based on the environment
        private const string ClientId = "YOUR_GITHUB_CLIENT_ID";
        private const string AppName = "DorvoZa";
        private const string AppVersion = "2.4.6";

        /// <summary>
        /// Holds the cached client and the proxy key it was built from. GetApiClient sets both
        /// together at its end.
        /// </summary>
        private HttpClient? _proxyClient;
        private string? _lastProxyConfig;

        private HttpClient GetApiClient()
        {
            string proxyUrl = AppSettings.Instance.ProxyUrl ?? "";
            string proxyUser = AppSettings.Instance.ProxyUsername ?? "";
            string proxyPass = AppSettings.Instance.ProxyPassword ?? "";
            // The three values joined with '|' form one cache key, such as "proxyhost|bob|pw". A
            // change in any part misses the cache.
            string currentConfig = $"{proxyUrl}|{proxyUser}|{proxyPass}";

            // Only the proxy values are in the key, so a changed authority setting alone still
            // reuses the cached client and its old headers.
            if (_proxyClient != null && _lastProxyConfig == currentConfig)
                return _proxyClient;

            string userAgent = $"{AppName}/{AppVersion}";
            string fingerprint = SecurityUtils.GetStableMachineId();
            var apiHandler = new HttpClientHandler();
            // With an empty proxy URL, no explicit proxy is assigned to the handler.
            if (!string.IsNullOrEmpty(proxyUrl))
            {
                var proxy = new System.Net.WebProxy(proxyUrl);
                // Credentials are attached only when a username is given, so a password on its own
                // is ignored.
                if (!string.IsNullOrEmpty(proxyUser))
                    proxy.Credentials = new System.Net.NetworkCredential(proxyUser, proxyPass);
                apiHandler.Proxy = proxy;
            }

            var client = new HttpClient(apiHandler);
            client.DefaultRequestHeaders.Add("User-Agent", userAgent);
            client.DefaultRequestHeaders.Add("X-SYSAFEN-Device-Id", fingerprint);
            client.DefaultRequestHeaders.Add("X-SYSAFEN-App-Version", AppVersion);
            client.DefaultRequestVersion = System.Net.HttpVersion.Version11;

            if (!string.IsNullOrEmpty(AppSettings.Instance.GitHubDuendeAuthority))
            {
                client.DefaultRequestHeaders.Add("X-SYSAFEN-GitHub-Authority", AppSettings.Instance.GitHubDuendeAuthority);
            }

            _proxyClient = client;
            _lastProxyConfig = currentConfig;
            return _proxyClient;
        }

    }
}
