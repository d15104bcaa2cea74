/*
 * Checks a release feed for other builds of the running application and downloads one into the
 * temp folder. StartUpdaterAsync drives the flow: FindUpdatesAsync queries the feed with the UI
 * and current cultures and a pre-release flag, keeping only builds of the highest version. The
 * updater then prefers a Windows build, compares its version with the running assembly's and, if
 * they differ, calls UpdateAppAsync. IsDownloadReady and DownloadPath report the outcome;
 * IsDownloadReady stays false while a download runs.
 */
using System.Diagnostics;
using System.Globalization;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using NetSparkle;
using NetSparkle.Interfaces;

namespace DorvoZa.Identity.Updates;

public partial class TeamCityManager
{
    public async Task<AppCastItemEx[]?> FindUpdatesAsync()
    {
        var desiredCulture = CultureInfo.CurrentUICulture?.NeutralCultureAsync();
        var versionPostfix = CultureInfo.CurrentCulture?.NeutralCultureAsync()?.ToLower();
        // Pre-release builds are requested only while a debugger is attached.
        var preRelease = Debugger.IsAttached;
        var key = BuildKey(preRelease);

        var builds = await TeamCityReleaseFeed.GetReleaseBuildsAsync(desiredCulture,versionPostfix,preRelease,key);

        var latestVersion = builds.Select(e => e.Version).MaxBy(e => e);

        // Several builds can share the top version, for example one per platform, so all of them
        // are returned.
        var latestVersions = builds.Where(e => e.Version == latestVersion);

        return latestVersions.ToArray();
    }

    public async void StartUpdaterAsync()
    {
        AppCastItemEx[]? appCasts;
        try
        {
            appCasts = await FindUpdatesAsync();
        }
        catch
        {
            return;
        }

        if (appCasts is not { Length: >= 1 })
            return;

        var ourVersion = AppDetails.ApplicationAssembly.GetName().Version?.ToString();

        if (string.IsNullOrEmpty(ourVersion) || ourVersion == "1.0.0.0")
        {
            return;
        }

        var appToDownload = appCasts.FirstOrDefault(e => e.IsWindowsUpdate) ?? appCasts.FirstOrDefault();

        if (appToDownload is null)
            return;

        // Any difference counts, so a feed version older than the running one also triggers a
        // download.
        var isCrossPath = ourVersion != appToDownload.Version;
        
        if (isCrossPath)
        {
            IsDownloadReady = false;
            
            DownloadPath = await UpdateAppAsync(appToDownload);
            
            IsDownloadReady = DownloadPath is not null;
        }
    }

    private static readonly HttpClient Http = new();

    private static async Task<string?> UpdateAppAsync(AppCastItemEx appCastItem, CancellationToken ct = default)
    {
        try
        {
            var tempDir = Path.Combine(Path.GetTempPath(), "DorvoZaUpdates");
            Directory.CreateDirectory(tempDir);

            var exeExt = OperatingSystem.IsWindows() ? ".exe" : ".unknown";
            // Separators in the version become underscores so it stays a single file name, e.g.
            // "2.1/beta" becomes "2.1_beta".
            var safeVer = (appCastItem.Version ?? "unknown").Replace(Path.DirectorySeparatorChar, '_')
                                                            .Replace(Path.AltDirectorySeparatorChar, '_');
            var fileName = $"DorvoZa-{safeVer}{exeExt}";
            var downloadPath = Path.Combine(tempDir, fileName);

            // A finished file is reused as is.
            if (File.Exists(downloadPath))
                return downloadPath;

            // The download goes to a .part file and is renamed only after a full copy, so the
            // existence check above never returns a partial file.
            var partialPath = downloadPath + ".part";

            await using (var fs = File.Create(partialPath))
            {
                // Start file copy operation
                await using var s = await Http.GetFileWithAuthAsync(appCastItem.DownloadLink, appCastItem, ct)
                                ?? await Http.GetStreamAsync(appCastItem.DownloadLink, ct);
                
                await s.CopyToAsync(fs, ct);
            }

            File.Move(partialPath, downloadPath, true);

            return downloadPath;
        }
        catch
        {
            // Any failure returns null, which leaves IsDownloadReady false.
            return null;
        }
    }
}
