/*
 * Runs an interactive OpenID Connect login through OidcClient and DorvoZaBrowser, then hands the
 * resulting tokens to a TokenCacheService and to the plugin settings through InteropApi and Login.
 * LoadCachedTokens can preload tokens from any IInteropApi into in-memory fields. The
 * CachedAccessToken and CachedRefreshToken properties prefer those fields over the plugin
 * settings. GetCachedIdToken reads the identity token through Login.
 */
using DorvoZa.SimHub.Identity.Client;
using Duende.IdentityModel.OidcClient;
using Microsoft.Extensions.Logging;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace DorvoZa.Identity;

/// <summary>
/// Client implementation for DorvoZa authentication using PKCE flow.
/// </summary>
public class DorvoZaAuthenticationService : IDorvoZaAuthenticationService
{
    private readonly ILogger<DorvoZaAuthenticationService>? _logger;
    private readonly JsonSerializerOptions _jsonSerializerOptions = new()
    {
        PropertyNameCaseInsensitive = true,
        Converters = { new JsonStringEnumConverter() }
    };

    /// <summary>
    /// These fields are filled only by LoadCachedTokens; while they are blank, the properties below
    /// read the plugin settings instead.
    /// </summary>
    private string _cachedAccessToken = null;
    private string _cachedIdToken = null;
    private string _cachedRefreshToken = null;
    /// <summary>
    /// A null or whitespace field counts as unset, so an empty token loaded by LoadCachedTokens
    /// still yields the settings value.
    /// </summary>
    public string CachedAccessToken => string.IsNullOrWhiteSpace(_cachedAccessToken) ? AdminModePlugin.Instance.Settings.AccessToken : _cachedAccessToken;
    public string CachedRefreshToken => string.IsNullOrWhiteSpace(_cachedRefreshToken) ? AdminModePlugin.Instance.Settings.RefreshToken : _cachedRefreshToken;

    private readonly OidcClient _oidcClient;
    private readonly TokenCacheService _tokenCache;

    public DorvoZaAuthenticationService( string serverUrl, ILogger<DorvoZaAuthenticationService>? logger = null)
    {
        _logger = logger;
        _tokenCache = new TokenCacheService(logger);

        // Both redirect URIs use the same fixed localhost callback, and DorvoZaBrowser receives
        // the server URL for the interactive step. The offline_access scope asks the server for a
        // refresh token, and because LoadProfile is false, no userinfo request is made.
        var clientsettings = new OidcClientOptions
        {
            ClientId = "dorvoza-cli",
            Authority = serverUrl,
            RedirectUri = "http://localhost:47621/callback",
            PostLogoutRedirectUri = "http://localhost:47621/callback",
            LoadProfile = false,
            Scope = "openid profile email offline_access",
            Browser = new DorvoZaBrowser { ServerUrl = serverUrl }, // Custom browser handler
            Policy = { Discovery = { RequireHttps = false } } // For dev environments only!
        };
        _oidcClient = new OidcClient(clientsettings);
    }

    public void LoadCachedTokens(IInteropApi interopApi)
    {
        // InteropApi turns any read or parse failure into an empty AuthSecrets, so on failure the
        // fields are set from that empty object.
        var settings = new InteropApi(interopApi).GetAccessToken();
        if (settings != null)
        {
            _cachedAccessToken = settings.AccessToken;
            _cachedIdToken = settings.IdentityToken;
            _cachedRefreshToken = settings.RefreshToken;
        }
    }

    /// <inheritdoc/>
    public async Task AuthenticateAsync(CancellationToken cancellationToken = default)
    {
        _logger?.LogInformation("Starting PKCE authentication flow");
        try
        {
            // Runs the interactive login through DorvoZaBrowser with the redirect port fixed in
            // the options.
            var result = await _oidcClient.LoginAsync(cancellationToken: cancellationToken);
            // Errors that the result reports instead of throwing are turned into an exception, so
            // the catch below logs them and the caller sees a failure.
            if (result.IsError)
                throw new Exception(result.Error);

            // Cache the tokens
            _tokenCache.SaveToken(new CachedTokens
            {
                AccessToken = result.AccessToken,
                RefreshToken = result.RefreshToken,
                ExpiresAt = result.AccessTokenExpiration,
                UserId = result.User!.FindFirst("preferred_username")?.Value ?? string.Empty
            });

            // Writes the same tokens into the plugin settings and saves them, so later reads
            // through Login, including GetCachedIdToken, see this login.
            var interopApi = new InteropApi(new Login());

            interopApi.UpdateTokens(result.IdentityToken, result.AccessToken, result.RefreshToken);

             _logger?.LogInformation("Authentication successful and tokens cached");
        }
        catch (Exception ex)
        {
            _logger?.LogError(ex, "Authentication failed");
            // A bare throw keeps the original stack trace after the error is logged.
            throw;
        }
    }
    public string GetCachedIdToken()
    {
        // Reads from the plugin settings through Login, not from the fields set by
        // LoadCachedTokens.
        var interopApi = new InteropApi(new Login());
        var secret = interopApi.GetAccessToken();
        if (secret != null)
        {
            return secret.IdentityToken;
        }
        return _cachedIdToken;
    }
}
