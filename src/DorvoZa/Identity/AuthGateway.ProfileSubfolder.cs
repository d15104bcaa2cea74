/*
 * Resolves a provider name to a ready OidcClient. BuildClient looks the name up in the fixed
 * profile list that ServiceProviders exposes, loads that profile's JSON through
 * OAuthConfigExtensions, and copies its values onto OidcClientOptions, with a SystemBrowser used
 * for sign-in.
 */
using System.IO;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Web;
using Duende.IdentityModel;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;

namespace DorvoZa.Identity
{
    public class AuthGateway
    {
        /// <summary>
        /// Profile paths are relative to the ProfilesOAuth folder, and this one sits in a
        /// subfolder, giving BaseDirectory/ProfilesOAuth/DorvoZaID/DorvoZaID.OAuthProfile.json.
        /// </summary>
        private readonly List<OAuthProfile> _allowedClients = new()
        {
            new OAuthProfile { Name = "OIDC", ProfileFile = "DorvoZaID/DorvoZaID.OAuthProfile.json" }
        };

        public List<string> ServiceProviders() => _allowedClients.Select(p => p.Name).ToList();

        public async Task<OidcClient?> BuildClient(string providerName)
        {
            // Matching ignores case, so "oidc" finds "OIDC", while a null providerName throws
            // here.
            var profile = _allowedClients.Where(x => x.Name.ToLower() == providerName.ToLower()).FirstOrDefault();
            if (profile == null) return null;
            string profilePath = Path.Combine(AppContext.BaseDirectory, "ProfilesOAuth", profile.ProfileFile);

            var config = await OAuthConfigExtensions.FromFilePathAsync(profilePath);
            var browser = new SystemBrowser();
            // Profile values that are missing become empty strings.
            var options = new OidcClientOptions
            {
                Authority = config.Authority ?? "",
                ClientId = config.ClientId ?? "",
                RedirectUri = config.RedirectUri ?? "",
                Scope = config.Scope ?? "",
                Browser = browser,
                LoadProfile = false
            };


            return new OidcClient(options);
        }
    }
}
