/*
 * Signs the user in against an OpenID Connect authority, either interactively through the system
 * browser or silently from a stored refresh token. LoginAsync gives OidcClient a ProcessBrowser
 * tied to an OidcLoopbackHandler, so the redirect arrives on a local listener, and then checks the
 * identity token's nonce claim against a hash it sent itself. Both paths fetch the profile with
 * the new access token before saving the tokens to SettingsService.Config, so a failed profile
 * call leaves the stored tokens unchanged.
 */
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Web;
using Duende.IdentityModel;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace DorvoZa.Identity.Services;

public class LoopbackIdentityService
{
    private readonly ApiClientService _apiClient;
    private readonly SettingsService _settingsService;

    public LoopbackIdentityService(ApiClientService apiClient, SettingsService settingsService)
    {
        _apiClient = apiClient;
        _settingsService = settingsService;
    }

    public async Task<AuthenticatedSession> LoginAsync(CancellationToken cancellationToken)
    {
        // The handler fixes its port and URL when it is constructed, so it must exist before the
        // options read loopback.Url; the using releases the listener whether login succeeds or
        // throws.
        using var loopback = new OidcLoopbackHandler();
        
        var browser = new ProcessBrowser(loopback, _settingsService);
        
        var options = new OidcClientOptions
        {
            Authority = _settingsService.Config.AuthorityUrl,
            ClientId = _settingsService.Config.ClientId,
            RedirectUri = loopback.Url,
            PostLogoutRedirectUri = loopback.Url,
            Scope = "openid profile dorvoza_api email",
            Browser = browser,
            Policy = new Policy() 
            {
                RequireIdentityTokenSignature = true // Identity token signatures are validated against the authority's published keys
            },
            IdentityTokenValidator = new AuthServer.ClientBootstrap.JwtIdentityTokenValidator(),
            LoggerFactory = new NullLoggerFactory()
        };

        options.FilteredClaims.Remove(JwtClaimTypes.Nonce); // the nonce check below reads it from User

        // Validate Nonce: 1. Get raw nonce | 2. SHA-256 | 3. Base64Url
        var nonceStr = NonceBuilder.GetNonce();
        // The nonce parameter carries the Base64Url SHA-256 of the raw nonce rather than the raw
        // nonce itself; the 32-byte hash encodes to 43 characters with no padding.
        var sha256Bytes = System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(nonceStr));
        var expectedHash = System.Buffers.Text.Base64Url.EncodeToString(sha256Bytes);

        var client = new OidcClient(options);
        // OidcClient builds the authorize URL, including the extra nonce parameter, and calls
        // ProcessBrowser.InvokeAsync to open it and wait for the callback.
        var result = await client.LoginAsync(new LoginRequest 
        { 
            BrowserDisplayMode = DisplayMode.Hidden,
            FrontChannelExtraParameters = new Duende.IdentityModel.Client.Parameters { { "nonce", expectedHash } }
        }, cancellationToken);

        if (result.IsError)
            throw new Exception($"Login failed: {result.ErrorDescription}");

        // A token without a nonce claim gives null here, which never equals the hash, so it fails
        // the same check as a wrong value.
        var identityNonce = result.User.FindFirst("nonce")?.Value;
        if (identityNonce != expectedHash)
            throw new Exception($"Security Fault: Invalid Nonce");

        var profile = await _apiClient.GetProfileAsync(result.AccessToken, cancellationToken);
        
        _settingsService.Config.AccessToken = result.AccessToken;
        _settingsService.Config.RefreshToken = result.RefreshToken;
        _settingsService.SaveConfig();

        return new AuthenticatedSession
        {
            AccessToken = result.AccessToken,
            RefreshToken = result.RefreshToken,
            Profile = profile
        };
    }

    public async Task<AuthenticatedSession?> LoginSilentAsync(CancellationToken cancellationToken)
    {
        // With no stored refresh token this returns null instead of throwing, unlike the
        // failed-refresh path below.
        if (string.IsNullOrEmpty(_settingsService.Config.RefreshToken))
            return null;
            
        // OidcClient gets this HttpClient through HttpClientFactory, and the client is disposed
        // when the method returns; a refresh uses no browser, so RedirectUri only needs to be well
        // formed.
        using var http = new HttpClient();
        var options = new OidcClientOptions
        {
            Authority = _settingsService.Config.AuthorityUrl,
            ClientId = _settingsService.Config.ClientId,
            RedirectUri = "http://127.0.0.1", // Dummy for refresh representation
            Policy = new Policy() 
            {
                RequireIdentityTokenSignature = true // Identity token signatures are validated against the authority's published keys
            },
            IdentityTokenValidator = new AuthServer.ClientBootstrap.JwtIdentityTokenValidator(),
            HttpClientFactory = _ => http,
            LoggerFactory = new NullLoggerFactory()
        };

        var client = new OidcClient(options);
        var result = await client.RefreshTokenAsync(_settingsService.Config.RefreshToken, cancellationToken: cancellationToken);

        if (result.IsError)
            throw new Exception($"Silent login failed: {result.ErrorDescription}");

        var profile = await _apiClient.GetProfileAsync(result.AccessToken, cancellationToken);
        
        _settingsService.Config.AccessToken = result.AccessToken;
        // The refresh result replaces the stored refresh token, so the next silent login redeems
        // the newest one.
        _settingsService.Config.RefreshToken = result.RefreshToken;
        _settingsService.SaveConfig();

        return new AuthenticatedSession
        {
            AccessToken = result.AccessToken,
            RefreshToken = result.RefreshToken,
            Profile = profile
        };
    }
}
