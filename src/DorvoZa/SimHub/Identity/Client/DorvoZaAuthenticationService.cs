/*
 * Forwards authentication, team changes, token refresh, downloads and performance requests to
 * AuthenticationApiService, and each call passes the current access token. Tokens come from
 * in-memory fields when they are set, and otherwise from AdminModePlugin's shared settings. After
 * a successful authenticate or refresh, the new tokens go to the credential file, to the settings
 * (saved under GeneralSettings) and to the fields. ClearTokens deletes the file and blanks the
 * tokens in the settings object and in the fields.
 */
using Duende.IdentityModel.OidcClient;
using Microsoft.Extensions.Logging;
using Duende.IdentityModel.OidcClient.Results;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace DorvoZa.SimHub.Identity.Client;

/// <summary>
/// Client implementation for DorvoZa authentication.
/// </summary>
public class DorvoZaAuthenticationService : IDorvoZaAuthenticationService
{
    private readonly AuthenticationApiService _api;
    private readonly CredentialFileStore _credentialStore;
    private readonly ILogger<DorvoZaAuthenticationService>? _logger;
    private readonly JsonSerializerOptions _jsonSerializerOptions = new()
    {
        PropertyNameCaseInsensitive = true,
        Converters = { new JsonStringEnumConverter() }
    };
    /// <summary>
    /// True only when the settings hold an access token and the credential file has an unexpired
    /// record whose access or refresh token equals the one in settings with a matching hash stamp.
    /// Each read of this property reads and decodes the file.
    /// </summary>
    public bool HasCachedToken => AdminModePlugin.Instance.Settings.AccessToken != null && _credentialStore.HasValidCredentials(AdminModePlugin.Instance.Settings.AccessToken, AdminModePlugin.Instance.Settings.RefreshToken);

    /// <summary>
    /// These fields are filled only by a successful authenticate or refresh and emptied by
    /// ClearTokens; until then the Cached properties read the plugin settings.
    /// </summary>
    private string _cachedAccessToken = null;

    private string _cachedRefreshToken = null;
    private string _cachedIdToken = null;
    /// <summary>
    /// Null or whitespace counts as unset; after ClearTokens, for example, both sources are null
    /// and the property yields null.
    /// </summary>
    public string CachedAccessToken => string.IsNullOrWhiteSpace(_cachedAccessToken) ? AdminModePlugin.Instance.Settings.AccessToken : _cachedAccessToken;
    public string CachedRefreshToken => string.IsNullOrWhiteSpace(_cachedRefreshToken) ? AdminModePlugin.Instance.Settings.RefreshToken : _cachedRefreshToken;
    public string CachedIdToken => string.IsNullOrWhiteSpace(_cachedIdToken) ? AdminModePlugin.Instance.Settings.IdentityToken : _cachedIdToken;

    public DorvoZaAuthenticationService(
        string serverUrl,
        ILogger<DorvoZaAuthenticationService>? logger = null)
    {
        _logger = logger;
        // The API client and the credential store share the given logger, and only the API client
        // receives serverUrl.
        _api = new AuthenticationApiService(serverUrl, logger);
        _credentialStore = new CredentialFileStore(logger);
    }
    public async Task<AuthenticationResult?> ChangeTeamAsync(string? caller, string newTeam, CancellationToken cancellationToken = default)
    {
        // Returns the API result as it is; unlike AuthenticateAsync, this writes nothing to the
        // settings or the credential file.
        return await _api.ChangeTeamAsync(caller, CachedAccessToken, CachedRefreshToken, newTeam, cancellationToken);
    }
    public async Task<AuthenticationResult> AuthenticateAsync(string? caller, CancellationToken cancellationToken = default)
    {
        _logger?.LogInformation("Starting authentication flow");
        try
        {
            // The current tokens, possibly null, are sent with the request; an exception from the
            // API skips all the storing below and goes to the catch block.
            var result = await _api.AuthenticateAsync(caller, CachedAccessToken, CachedRefreshToken, cancellationToken);

            // OriginalSettingsHash is taken here, before the settings are changed below.
            _credentialStore.SaveCredentials(new CachedCredentials
            {
                AccessToken = result.AccessToken,
                RefreshToken = result.RefreshToken,
                ExpiresAt = result.ExpiresAt,
                UserId = result.UserId,
                UserName = result.UserName,
                IdentityToken = result.IdToken,
                Team = result.Team,
                OriginalSettingsHash = AdminModePlugin.Instance.Settings.GetHashCode()
            });

            AdminModePlugin.Instance.Settings.AccessToken = result.AccessToken;
            AdminModePlugin.Instance.Settings.RefreshToken = result.RefreshToken;
            AdminModePlugin.Instance.Settings.IdentityToken = result.IdToken;
            // Hash is recomputed after the three token assignments, so it is computed on the
            // settings with the new tokens.
            AdminModePlugin.Instance.Settings.Hash = AdminModePlugin.Instance.Settings.GetHashCode();

            _cachedIdToken = result.IdToken;
            _cachedAccessToken = result.AccessToken;
            _cachedRefreshToken = result.RefreshToken;

            AdminModePlugin.Instance.Settings.UserName = result.UserName;
            AdminModePlugin.Instance.Settings.UserTeam = result.Team;
            // Saves everything assigned above, including Hash, in a single call under the
            // GeneralSettings key.
            AdminModePlugin.Instance.SaveCommonSettings("GeneralSettings",AdminModePlugin.Instance.Settings);

            _logger?.LogInformation("Authentication successful and tokens cached");
            return result;
        }
        catch (Exception ex)
        {
            _logger?.LogError(ex, "Authentication failed");
            throw;
        }
    }

    public async Task<bool> RefreshTokenAsync(string? caller)
    {
        _logger?.LogInformation("Refreshing access token");
        try
        {
            // A null result leaves all stored tokens untouched and yields false.
            AuthenticationResult? result = await _api.RefreshTokenAsync(caller, CachedAccessToken, CachedRefreshToken, CachedIdToken);
            if (result == null)
            {
                _logger?.LogWarning("Token refresh did not return a result");
                return false;
            }
            _credentialStore.SaveCredentials(new CachedCredentials
            {
                AccessToken = result.AccessToken,
                RefreshToken = result.RefreshToken,
                ExpiresAt = result.ExpiresAt,
                UserId = result.UserId,
                UserName = result.UserName,
                IdentityToken = result.IdToken,
                Team = result.Team,
                OriginalSettingsHash = AdminModePlugin.Instance.Settings.GetHashCode()
            });

            AdminModePlugin.Instance.Settings.AccessToken = result.AccessToken;
            AdminModePlugin.Instance.Settings.RefreshToken = result.RefreshToken;
            AdminModePlugin.Instance.Settings.IdentityToken = result.IdToken;
            AdminModePlugin.Instance.Settings.Hash = AdminModePlugin.Instance.Settings.GetHashCode();

            AdminModePlugin.Instance.Settings.UserName = result.UserName;
            AdminModePlugin.Instance.Settings.UserTeam = result.Team;
            AdminModePlugin.Instance.SaveCommonSettings("GeneralSettings",AdminModePlugin.Instance.Settings);

            _cachedAccessToken = result.AccessToken;
            _cachedRefreshToken = result.RefreshToken;
            _cachedIdToken = result.IdToken;
            _logger?.LogInformation("Token refreshed successfully");
            return true;
        }
        catch (Exception ex)
        {
            // Exceptions are logged but not rethrown, so callers see only false;
            // AuthenticateAsync, by contrast, rethrows.
            _logger?.LogError(ex, "Token refresh failed");
        }

        return false;
    }
    public async Task<byte[]> DownloadUpdateAsync(string relativeFilePath, IProgress<double>? progress = null, CancellationToken cancellationToken = default)
    {
        _logger?.LogInformation("Downloading update from {RelativeUrl}", relativeFilePath);

        try
        {
            // Only the access token is sent, and relativeFilePath is passed through unchanged.
            var data = await _api.DownloadUpdateAsync(CachedAccessToken, relativeFilePath, progress, cancellationToken);
            _logger?.LogInformation("Update downloaded successfully");
            return data;
        }
        catch (Exception ex)
        {
            _logger?.LogError(ex, "Failed to download update");
            throw;
        }
    }

    public async Task<PostPerformanceResponse?> PostPerformanceAsync(string caller, PostPerformanceRequest request, CancellationToken cancellationToken = default)
    {
        // There is no try/catch here, so API exceptions reach the caller without being logged by
        // this class.
        return await _api.PostPerformanceAsync(caller,request, CachedAccessToken, CachedRefreshToken, cancellationToken);
    }

    public async Task<T?> DownloadJsonAsync<T>(string relativeUrl, CancellationToken cancellationToken = default)
    {
        _logger?.LogInformation("Downloading JSON from {RelativeUrl}", relativeUrl);
        try
        {
            // The argument is placed under api/performances/; for example, "42/details" becomes
            // "api/performances/42/details".
            var obj = await _api.DownloadJsonAsync<T>(CachedAccessToken, string.Format("api/performances/{0}",relativeUrl), cancellationToken);
            _logger?.LogInformation("Completed download of JSON from {RelativeUrl}", relativeUrl);
            return obj;
        }
        catch (Exception ex)
        {
            _logger?.LogError(ex, "Failed to download json from {RelativeUrl}", relativeUrl);
            throw;
        }
    }

    public async Task<GetPerformancesResponse?> GetPerformancesAsync(string caller, GetPerformancesRequest request, CancellationToken cancellationToken = default)
    {
        try
        {
            var response = await _api.GetPerformancesAsync(caller,CachedAccessToken, CachedRefreshToken, request, cancellationToken);
            // A null response or a null Performances list makes this line throw, and the catch
            // logs and rethrows the exception.
            _logger?.LogInformation("Got {cnt} performances", response.Performances.Count);
            return response;
        }
        catch (Exception ex)
        {
            _logger?.LogError(ex, "Failed to refresh performance list");
            throw;
        }
    }
    public void ClearTokens()
    {
        // The file is removed first; the settings change in memory only, because no
        // SaveCommonSettings call follows.
        _credentialStore.ClearCredentials();
        AdminModePlugin.Instance.Settings.AccessToken = null;
        AdminModePlugin.Instance.Settings.RefreshToken = null;
        AdminModePlugin.Instance.Settings.IdentityToken = null;
        // Hash is recomputed so that it is computed on the settings with the tokens cleared.
        AdminModePlugin.Instance.Settings.Hash = AdminModePlugin.Instance.Settings.GetHashCode();
        _cachedRefreshToken = null;
        _cachedIdToken = null;
        _cachedAccessToken = null;
        _logger?.LogInformation("Tokens cleared");
    }
}
