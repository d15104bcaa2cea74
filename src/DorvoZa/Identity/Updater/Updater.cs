using System.Diagnostics;
using System.Text.RegularExpressions;
using NetSparkleUpdater;
using NetSparkleUpdater.Enums;
using NetSparkleUpdater.SignatureVerifiers;

namespace DorvoZa.Identity.Updater;

// DorvoZa.Identity.AppCastItem (the JSON feed item of UpdateChecker.cs) would otherwise hide NetSparkle's.
using AppCastItem = NetSparkleUpdater.AppCastItem;

/// <summary>
/// NetSparkle-based updater.
///
/// The stable feed is a latest.json appcast. When the description of the
/// offered item points at a per-version archive (<c>appcast.v{X.Y.Z}.xml</c>),
/// the check is repeated against that archive feed and its item is used.
///
/// - Never throws; on a failure the lite updater is used as a fallback.
/// - Keeps the <see cref="Current"/> + <see cref="LastResult"/> +
///   <see cref="PromptForUpdateAsync"/> + <see cref="InstallUpdateFile"/>
///   + <see cref="ShowManualDownloadInfo"/> API.
/// </summary>
public static class Updater
{
    private static string FeedUrl => BarebonesDiag.UpdaterConfig.FeedUrl ?? "https://downloads.example/DorvoZa.Identity/releases/download/updates/latest.json";
    /// <summary>
    /// Multiline makes ^ and $ match at line boundaries, so each archive reference must sit alone
    /// on its own line of the description.
    /// </summary>
    private const string AppcastArchivePattern = @"^releases/appcast\.v(.+)\.xml$";

    public static Version Current { get; } = AppVersion.Current;
    public static ReleaseCheckResult LastResult { get; private set; } = ReleaseCheckResult.Empty;

    /// <summary>Raised on every background (tick-triggered) check. The DorvoZa.Tray
    /// process subscribes so it can update its tray icon tooltip and (when opted in)
    /// auto-install in the background. User-invoked checks also raise this event.</summary>
    public static event Action<ReleaseCheckResult>? BackgroundCheckCompleted;

    /// <summary>Appcast URL of the last result when it contained an actionable
    /// update, or <c>null</c> when there is nothing to install. The UI uses this
    /// so it can hide manual-download routes on up-to-date clients.</summary>
    public static string? LastFeedUrl { get; private set; }

    internal static SparkleUpdater CreateUpdater(string appcastUrl)
    {
        return new SparkleUpdater(
            appcastUrl,
            new EmbeddedEd25519Verifier());
    }

    /// <summary>
    /// Signature verifier passed to every <see cref="SparkleUpdater"/>.
    /// Always requires a valid Ed25519 signature.
    /// </summary>
    private sealed class EmbeddedEd25519Verifier() : Ed25519Checker(SecurityMode.Strict);

    public static Task<ReleaseCheckResult> CheckAsync()
        => CheckCoreAsync(quietOnError: true);

    /// <summary>Shared check body. Never throws on the NetSparkle path; a failure
    /// there falls back to the lite updater.</summary>
    private static async Task<ReleaseCheckResult> CheckCoreAsync(bool quietOnError)
    {
        try
        {
            var url           = BarebonesDiag.UpdaterConfig.PinnedAppcastUrl ?? FeedUrl;
            var updater       = CreateUpdater(url);

            // Only the first offered item is used; any further items in the feed are ignored.
            var item = (await updater.CheckForUpdatesQuietly()).Updates?.FirstOrDefault();
            // A pinned appcast URL turns off archive following, so the pinned feed is the only
            // feed ever checked.
            if (item is not null && BarebonesDiag.UpdaterConfig.PinnedAppcastUrl is null &&
                AppcastHasEmbeddedArchive(item, out var embeddedUrl))
            {
                // The archive is followed only one level deep; a link in the archive item's own
                // description is not followed.
                url = embeddedUrl!;
                updater = CreateUpdater(url);
                item = (await updater.CheckForUpdatesQuietly()).Updates?.FirstOrDefault();
            }
            // LastFeedUrl is set before the result is converted, so PromptForUpdateAsync later
            // downloads from the same feed that offered the item.
            LastFeedUrl = item is not null ? url : null;
            var result = ConvertItem(item);
            LastResult = result;
            if (result.Available)
                UpdateStatusCache.Write(Current, result);
            else
                UpdateStatusCache.Clear();
            // Subscribers receive the result even when no update is available.
            BackgroundCheckCompleted?.Invoke(result);
            return result;
        }
        catch (Exception ex)
        {
            if (!quietOnError)
                Console.Error.WriteLine($"[updater] {ex.Message}");
            // The cache is cleared first so that an up-to-date or failed lite check leaves no
            // stale update status behind.
            LastResult = ReleaseCheckResult.Empty;
            UpdateStatusCache.Clear();

            var lite = new LiteUpdater();
            // The lite fallback always reads the default feed, ignoring any pinned or archive URL
            // that caused the failure.
            var liteResult = await lite.FetchAsync(FeedUrl, TimeSpan.FromSeconds(10));
            var current = lite.Compare(liteResult, Current);
            LastResult = current;
            LastFeedUrl = liteResult.Fetched && current.Available ? FeedUrl : null;

            if (current.Available && lite.TryGetItem(liteResult, out var downloadedItem, requireExactLatestMatch: false))
            {
                string? localPath = null;
                // A download failure here is swallowed; the result stays available but is marked
                // as having no usable installer.
                try { localPath = await PromptForUpdateAsync(downloadedItem!); } catch { /* notify-only */ }

                var usable = !string.IsNullOrWhiteSpace(localPath) && File.Exists(localPath);
                current = current with { Source = "liteupdater", UsableInstaller = usable, LocalFile = localPath };
            }

            // Unlike the Sparkle path, the cache is not cleared here because it was already
            // cleared on entry to this catch block.
            if (current.Available)
                UpdateStatusCache.Write(Current, current);
            BackgroundCheckCompleted?.Invoke(current);
            return current;
        }
    }

    /// <summary>Runs a downloaded installer. Returns <c>false</c> when the
    /// file is missing.</summary>
    public static bool InstallUpdateFile(string? localFile, bool restartAfter = true)
    {
        if (string.IsNullOrWhiteSpace(localFile) || !File.Exists(localFile))
            return false;

        // A running Encore.exe keeps the installer from replacing it, so close
        // it first; otherwise we'd restart into the old version.
        CloseRunningDorvoZaForInstall();

        // Runs only after the closing step, including its fixed 500 ms wait, has finished.
        return InstallerLauncher.RunInnoWithRestart(localFile, restartAfter);
    }

    private static void CloseRunningDorvoZaForInstall()
    {
        try
        {
            // Matches by process name only, so every running Encore instance except this process
            // is closed.
            foreach (var proc in Process.GetProcessesByName("Encore"))
            {
                // Skipping our own process keeps the updater from closing itself before the
                // installer has launched.
                if (proc.Id == Environment.ProcessId) continue;
                try
                {
                    // Graceful close; falls back to Kill if the
                    // process doesn't exit within 10 seconds.
                    proc.CloseMainWindow();
                    // The wait is 10000 ms; after that the whole process tree is killed.
                    if (!proc.WaitForExit(10000))
                        proc.Kill(entireProcessTree: true);
                }
                catch { /* best-effort */ }
            }
        }
        catch { /* best-effort */ }

        // Give the OS a moment to fully release Encore.exe's file handle
        // before the installer tries to replace it.
        Thread.Sleep(500);
    }

    /// <summary>Reveals the downloaded installer in Explorer.</summary>
    public static bool ShowManualDownloadInfo(string? localFile)
    {
        if (string.IsNullOrWhiteSpace(localFile) || !File.Exists(localFile))
            return false;

        try
        {
            Process.Start(new ProcessStartInfo
            {
                FileName        = "explorer.exe",
                Arguments       = $"/select,\"{localFile}\"",
                UseShellExecute = true,
            });
            return true;
        }
        catch { return false; }
    }

    /// <summary>Downloads the update silently via SparkleUpdater. Hands back the
    /// local installer path; throws on failure so the caller can degrade to a
    /// manual-download link.</summary>
    public static async Task<string> PromptForUpdateAsync(AppCastItem item)
    {
        using var downloader = CreateUpdater(LastFeedUrl ?? FeedUrl);
        // Continuations run asynchronously so that completing the task from a NetSparkle event
        // handler does not run the awaiting code on that handler's thread.
        var done = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
        downloader.DownloadFinished += (_, path) => done.TrySetResult(path);
        // TrySet is used because either event may fire after the other, and only the first outcome
        // counts.
        downloader.DownloadHadError += (_, _, ex) => done.TrySetException(ex);

        await downloader.InitAndBeginDownload(item);
        var path = await done.Task;
        if (string.IsNullOrWhiteSpace(path))
            throw new InvalidOperationException("NetSparkleUpdater download returned no local install package.");
        if (!File.Exists(path))
            throw new FileNotFoundException("Downloaded update package missing on disk.", path);
        return path;
    }

    /// Kept for source compatibility; no longer called from our flows.
    public static void Dispose() { }

    // =====================================================================
    // NetSparkle wiring - private plumbing below this line.
    // =====================================================================

    /// <summary>Convert a CheckForUpdates result (null when there is no update)
    /// into our public <see cref="ReleaseCheckResult"/>.</summary>
    private static ReleaseCheckResult ConvertItem(AppCastItem? item)
    {
        if (item is null)
        {
            return new ReleaseCheckResult(
                Available:      false,
                CurrentVersion: Current.ToString(),
                LatestVersion:  Current.ToString(),
                DownloadUrl:    null,
                NotesUrl:       null,
                Error:          null,
                EdSignature:    null,
                SizeBytes:      null,
                Source:         "sparkle",
                Channel:        UpdateChannels.Stable);
        }

        // Example: " vV1.2.3 " becomes "1.2.3"; a null or blank version falls back to the current
        // version.
        var version = NormalizeVersion(item.Version);
        return new ReleaseCheckResult(
            Available:      true,
            CurrentVersion: Current.ToString(),
            LatestVersion:  version,
            DownloadUrl:    item.DownloadLink,
            NotesUrl:       item.ReleaseNotesLink,
            Error:          null,
            EdSignature:    item.DownloadSignature,
            SizeBytes:      item.UpdateSize > 0 ? item.UpdateSize : null,
            Source:         "sparkle",
            Channel:        UpdateChannels.Stable);
    }

    private static string NormalizeVersion(string? raw)
    {
        if (string.IsNullOrWhiteSpace(raw))
            return Current.ToString();
        var trimmed = raw.Trim();
        // Pattern binds as trimmed[0] is ('v' or 'V'), so all leading v/V characters are stripped,
        // not just one.
        while (trimmed.Length > 0 && trimmed[0] is 'v' or 'V')
            trimmed = trimmed[1..];
        return trimmed;
    }

    /// <summary>Checks a single feed without following archive links. Used by
    /// local-repair diagnostics and tests.</summary>
    public static async Task<ReleaseCheckResult> TryGetUpdateFromFeedAsync(string feedUrl)
    {
        try
        {
            var updater  = CreateUpdater(feedUrl);
            var result   = (await updater.CheckForUpdatesQuietly()).Updates?.FirstOrDefault();
            return ConvertItem(result);
        }
        catch
        {
            return ReleaseCheckResult.Empty;
        }
    }

    private static bool AppcastHasEmbeddedArchive(AppCastItem item, out string? archiveUrl)
    {
        archiveUrl = null;
        // This ordinal substring test rejects most descriptions cheaply before the
        // case-insensitive regex scan runs.
        if (string.IsNullOrWhiteSpace(item.Description) ||
            !item.Description.Contains("releases/appcast.v", StringComparison.Ordinal))
            return false;

        var latestUrl = FindLatestAppcastUrl(item.Description);
        if (latestUrl is null)
            return false;

        archiveUrl = latestUrl;
        return true;
    }

    /// <summary>
    /// Example: lines "releases/appcast.v1.2.0.xml" and "releases/appcast.v1.10.0.xml" yield
    /// ArchiveBaseUrl + "/appcast.v1.10.0.xml", because versions are compared numerically rather
    /// than as strings.
    /// </summary>
    private static string? FindLatestAppcastUrl(string? xml)
    {
        if (string.IsNullOrWhiteSpace(xml))
            return null;

        var matches = Regex.Matches(
            xml,
            AppcastArchivePattern,
            RegexOptions.IgnoreCase | RegexOptions.Multiline);

        string? latestUrl = null;
        Version? latestVersion = null;
        foreach (Match match in matches)
        {
            var version = match.Groups[1].Value.Trim();
            if (Version.TryParse(version, out var parsed))
            {
                // On equal versions the earlier match is kept.
                if (latestVersion is not null && parsed <= latestVersion)
                    continue;

                latestVersion = parsed;
                latestUrl = $"{BarebonesDiag.UpdaterConfig.ArchiveBaseUrl.TrimEnd('/')}/{Regex.Replace(match.Value, "^releases/", "")}";
                continue;
            }

            // A version that does not parse is used only when no URL has been chosen yet, and a
            // later version that does parse replaces it.
            latestUrl ??= $"{BarebonesDiag.UpdaterConfig.ArchiveBaseUrl.TrimEnd('/')}/{Regex.Replace(match.Value, "^releases/", "")}";
        }

        return latestUrl;
    }
}
