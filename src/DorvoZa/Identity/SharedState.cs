namespace DorvoZa.Identity;

/// <summary>
/// State the app shares with its updaters (<see cref="UpdateChecker"/>, <see cref="WebViewUpdater"/>).
/// Named SharedState because the namespace DorvoZa.Identity.Shared takes the name Shared.
/// </summary>
public sealed class SharedState
{
    /// <summary>The running version, as the feed compares it.</summary>
    public string AppVersion { get; set; } = DorvoZa.Identity.AppVersion.Current.ToString();

    /// <summary>Set by --no-check: the feed is not contacted.</summary>
    public bool DisableCheck { get; set; }

    /// <summary>The last completed appcast check.</summary>
    public AppUpdateResult? AppcastUpdateResult { get; set; }

    /// <summary>The API host that serves the appcast feed (scheme and host).</summary>
    public string ApiAddress { get; set; } = "";

    /// <summary>The app's web view; null when the app runs without one.</summary>
    public IStaticWebView? StaticWebView { get; set; }

    /// <summary>Gives the signed-in user's access token (null when signed out).</summary>
    public Func<string?> AccessTokenSource { get; set; } = () => null;

    public string? GetAccessToken() => AccessTokenSource();
}

/// <summary>
/// The app's web view as the updaters see it: the page knows the appcast of the latest release and runs the
/// background update check itself. The app hands its own in.
/// </summary>
public interface IStaticWebView
{
    /// <summary>The appcast URL of the latest release for <paramref name="arch"/> (x64, arm64), or null.</summary>
    string? GetLatestReleaseAppcastUrl(string arch);

    void StartBackgroundUpdateCheck(Version currentVersion, bool userRequested = false);
}

/// <summary>The result of an appcast check, as the app keeps it.</summary>
public sealed record AppUpdateResult(
    string Version,
    string DisplayVersion,
    long Size,
    string Url,
    string ReleaseNotes,
    bool HasUpdate);

public sealed class UpdateAvailableEventArgs : EventArgs
{
    public bool HasUpdate { get; init; }
    public string? LatestVersion { get; init; }
    public string? DisplayVersion { get; init; }
    public string? ReleaseNotes { get; init; }
    public string? DownloadUrl { get; init; }
    public string? AppCastUri { get; init; }
}

public static class VersionComparer
{
    /// <summary>
    /// Reads "v1.2.3", "1.2.3-beta+sha" or "1.2" as a version (the pre-release and build parts are dropped, a
    /// missing part counts as 0); text that is no version reads as 0.0.0.
    /// </summary>
    public static Version Parse(string? text)
    {
        var value = (text ?? "").Trim().TrimStart('v', 'V');
        var cut = value.IndexOfAny(['-', '+', ' ']);
        if (cut >= 0)
            value = value[..cut];
        if (!System.Version.TryParse(value.Contains('.') ? value : value + ".0", out var version))
            return new Version(0, 0, 0);
        return new Version(version.Major, version.Minor, Math.Max(version.Build, 0), Math.Max(version.Revision, 0));
    }
}

public static class AppInfo
{
    /// <summary>The app's name (its entry assembly's).</summary>
    public static string Name => System.Reflection.Assembly.GetEntryAssembly()?.GetName().Name ?? "DorvoZa.Identity";
}
