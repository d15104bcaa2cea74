using System.Security.Cryptography;
using System.Web;
using DorvoZa.Identity.Models;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;

namespace DorvoZa.Identity.Services;

/// <summary>
/// Handles all interactions with the Identity Server 4 backend.
/// Uses IdentityModel.OidcClient for the Authorization Code + PKCE flow.
/// </summary>
public class ComplianceAuthService
{
    private readonly OidcClient _oidcClient;
    private readonly HttpClient? _httpClient;

    public ComplianceAuthService(HttpClient? httpClient = null, string? authority = null)
    {
        _httpClient = httpClient;

        var options = new OidcClientOptions
        {
            Authority = authority ?? IdentityConfig.Authority,
            ClientId = IdentityConfig.ClientId,
            Scope = IdentityConfig.Scopes,
            RedirectUri = IdentityConfig.RedirectUri,
            // We drive the browser and redirect URI ourselves
            Browser = new DorvoZaBrowser(),

            LoadProfile = false
        };

        _oidcClient = new OidcClient(options);
    }

    /// <summary>
    /// Performs the full PKCE authentication flow:
    /// 1. Opens the system browser to Identity Server 4 login page.
    /// 2. Captures authorization code from the redirect callback.
    /// 3. Exchanges code for tokens.
    /// </summary>
    /// <returns>Copy of an <see cref="AuthResult"/></returns>
    public async Task<AuthResult> LoginAsync()
    {
        try
        {
            var result = await _oidcClient.LoginAsync(new LoginRequest
            {
                // OidcClient 7 has no ResponseMode option: form_post is asked for on the authorize request.
                FrontChannelExtraParameters = new Duende.IdentityModel.Client.Parameters { { "response_mode", "form_post" } }
            });

            if (result.IsError)
                return AuthResult.Failure(result.Error ?? "Unknown error");

            return AuthResult.Ok(
                result.TokenResponse!.AccessToken!,
                result.TokenResponse.RefreshToken,
                result.TokenResponse.ExpiresIn > 0
                    ? TimeSpan.FromSeconds(result.TokenResponse.ExpiresIn)
                    : null
            );
        }
        catch (Exception ex)
        {
            return AuthResult.Failure(ex.Message);
        }
    }

    /// <summary>
    /// Logs out the user by revoking tokens and clearing session.
    /// </summary>
    /// <returns>Copy of an <see cref="AuthResult"/></returns>
    public async Task<AuthResult> LogoutAsync()
    {
        try
        {
            var result = await _oidcClient.LogoutAsync();

            if (result.IsError)
                return AuthResult.Failure(result.Error ?? "Logout failed");

            return AuthResult.Ok("");
        }
        catch (Exception ex)
        {
            return AuthResult.Failure(ex.Message);
        }
    }

    /// <summary>
    /// Uses the refresh token to obtain a new access token.
    /// </summary>
    /// <returns>Copy of an <see cref="AuthResult"/></returns>
    public async Task<AuthResult> RefreshTokenAsync(string refreshToken)
    {
        try
        {
            var result = await _oidcClient.RefreshTokenAsync(refreshToken);

            if (result.IsError)
                return AuthResult.Failure(result.Error ?? "Refresh failed");

            return AuthResult.Ok(
                result.AccessToken!,
                result.RefreshToken,
                TimeSpan.FromSeconds(result.ExpiresIn)
            );
        }
        catch (Exception ex)
        {
            return AuthResult.Failure(ex.Message);
        }
    }

    public async Task<bool> ValidateTokenAsync(string accessToken)
    {
        return await Task.FromResult(true);
    }
}
