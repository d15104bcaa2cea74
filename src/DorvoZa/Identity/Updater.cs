/*
 * Hands update checking to the shared web view and supplies a bearer-token provider that
 * NetSparkle can use for its requests.
 */
using System.Net.Http.Headers;
using NetSparkleUpdater;
using NetSparkleUpdater.Enums;
using NetSparkleUpdater.Interfaces;
using NetSparkleUpdater.SignatureVerifiers;

namespace DorvoZa.Identity;

/// <summary>
/// Custom bearer-token auth provider for NetSparkle.
/// </summary>
public sealed class BearerTokenAuthProvider : IAuthProvider
{
    private readonly string _accessToken;

    /// <summary>
    /// The token is captured once, so a later token refresh needs a new provider.
    /// </summary>
    public BearerTokenAuthProvider(string accessToken) => _accessToken = accessToken;

    public void AddCredentialsToRequest(HttpClient client) =>
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _accessToken);

    /// <summary>
    /// Returning false means the user is never prompted for credentials.
    /// </summary>
    public bool GetLogInCredentialsFromUser(HttpClient client) => false;
}

/// <summary>
/// Checks for updates and handles the update UX.
/// </summary>
public sealed class WebViewUpdater
{
    private readonly SharedState _shared;

    public WebViewUpdater(SharedState shared) => _shared = shared;

    public void StartLoop(bool interactive)
    {
        // Does nothing when no web view is attached; the running version is parsed with the same
        // VersionComparer the feed check uses.
        _shared.StaticWebView?.StartBackgroundUpdateCheck(VersionComparer.Parse(_shared.AppVersion));
    }

    public void CheckForUpdatesAtUserRequest()
    {
        _shared.StaticWebView?.StartBackgroundUpdateCheck(VersionComparer.Parse(_shared.AppVersion), userRequested: true);
    }
}
