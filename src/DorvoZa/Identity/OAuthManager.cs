using System;
using DorvoZa.Core;
using System.Threading.Tasks;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;
using System.Security.Principal;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features; 
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;
using Microsoft.AspNetCore.Http.Features;

namespace DorvoZa.Identity;

public class OAuthManager
{
    private readonly HttpClient _sharedHttpClient = new HttpClient();

    private async Task SystemLogin()
    {
        var domain = "login.auth.example";
        var clientId = SecureStorageManager.GetOrCreateClientId();
        
        var port = IpcHelper.GetAvailablePort();
        var redirectUri = $"http://localhost:{port}/";

        var options = new OidcClientOptions
        {
            Authority = $"https://{domain}",
            ClientId = clientId,
            RedirectUri = redirectUri,
            Scope = "openid profile email llm.api",
            Browser = new SystemBrowser(port),
            Policy = new Policy {
                Discovery = new Duende.IdentityModel.Client.DiscoveryPolicy {
                    ValidateIssuerName = false 
                }
            }
        };

        var client = new OidcClient(options);
        var result = await client.LoginAsync(new LoginRequest());

        if (result.IsError)
        {
            _ = PopupMessage.CreateDialog(result.Error);
            return;
        }

        StoreTokens(result);
    }

    public async Task LoginIfRequired()
    {
        if (AlreadyLoggedIn())
            return;
        
        await SystemLogin();
    }

    private void StoreTokens(LoginResult result)
    {
        SecureStorageManager.SaveTokens(
            result.AccessToken, 
            result.RefreshToken, 
            result.User.FindFirst("email")?.Value ?? "",
            result.User.FindFirst("name")?.Value ?? "" 
        );
    }

    public async Task<string?> GetAccessToken()
    {
        var (access, refresh, _, _) = SecureStorageManager.LoadTokens();
        if (string.IsNullOrEmpty(access) || string.IsNullOrEmpty(refresh))
            return null;
        return access;
    }

    public bool AlreadyLoggedIn()
    {
        var (access, refresh, _, _) = SecureStorageManager.LoadTokens();
        return !string.IsNullOrEmpty(access) && !string.IsNullOrEmpty(refresh);
    }

    public void Logout()
    {
        var (_, _, name, email) = SecureStorageManager.LoadTokens();
        SecureStorageManager.ClearTokens();
        FoundationTelemetry.Track("logout", ("user_name", name), ("user_id", email));
    }
}
