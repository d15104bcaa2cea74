using System.Diagnostics;
using System.Text.Json;
namespace DorvoZa.Identity.Updater;

// DorvoZa.Identity.AppCastItem (the JSON feed item of UpdateChecker.cs) would otherwise hide NetSparkle's.
using AppCastItem = NetSparkleUpdater.AppCastItem;

/// <summary>The result of an update check of <see cref="Updater"/>.</summary>
public sealed record ReleaseCheckResult(
    bool Available,
    string CurrentVersion,
    string LatestVersion,
    string? DownloadUrl,
    string? NotesUrl,
    string? Error,
    string? EdSignature,
    long? SizeBytes,
    string Source,
    string Channel)
{
    /// <summary>A downloaded installer is at <see cref="LocalFile"/>.</summary>
    public bool UsableInstaller { get; init; }

    public string? LocalFile { get; init; }

    /// <summary>Nothing known: no update, no error.</summary>
    public static ReleaseCheckResult Empty { get; } = new(
        false, AppVersion.Current.ToString(), AppVersion.Current.ToString(),
        null, null, null, null, null, "none", UpdateChannels.Stable);
}

public static class UpdateChannels
{
    public const string Stable = "stable";
}

public static class BarebonesDiag
{
    /// <summary>Where the updater reads its feeds; each value can be set, or given by an environment variable.</summary>
    public static class UpdaterConfig
    {
        /// <summary>The one feed to check (archive links are then not followed); null: the stable feed.</summary>
        public static string? PinnedAppcastUrl { get; set; } = Environment.GetEnvironmentVariable("DORVOZA_UPDATER_PINNED_APPCAST");

        /// <summary>The stable latest.json feed; null: the built-in address.</summary>
        public static string? FeedUrl { get; set; } = Environment.GetEnvironmentVariable("DORVOZA_UPDATER_FEED");

        /// <summary>Where the per-version archive feeds (appcast.v{X.Y.Z}.xml) are.</summary>
        public static string ArchiveBaseUrl { get; set; } = Environment.GetEnvironmentVariable("DORVOZA_UPDATER_ARCHIVE_BASE")
            ?? "https://downloads.example/DorvoZa.Identity/releases/download/updates/releases";
    }
}

/// <summary>
/// The last check's actionable update, kept in a file for the other processes of the app (the tray reads it).
/// </summary>
public static class UpdateStatusCache
{
    public static string FilePath { get; set; } = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DorvoZa", "update-status.json");

    public static void Write(Version current, ReleaseCheckResult result)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(FilePath)!);
        File.WriteAllText(FilePath, JsonSerializer.Serialize(new { installed = current.ToString(), result }));
    }

    public static void Clear()
    {
        try { File.Delete(FilePath); } catch (IOException) { }
    }
}

/// <summary>What <see cref="LiteUpdater.FetchAsync"/> read from a latest.json feed.</summary>
public sealed record LiteFetchResult(bool Fetched, IReadOnlyList<AppCastItem> Items, string? Error);

/// <summary>
/// Reads a latest.json feed without NetSparkle: {"items": [{"version", "url", "signature", "size",
/// "release_notes_link"}]}.
/// </summary>
public sealed class LiteUpdater
{
    private static readonly HttpClient Http = new();

    public async Task<LiteFetchResult> FetchAsync(string feedUrl, TimeSpan timeout)
    {
        try
        {
            using var cancel = new CancellationTokenSource(timeout);
            using var document = JsonDocument.Parse(await Http.GetStringAsync(feedUrl, cancel.Token));
            var items = new List<AppCastItem>();
            if (document.RootElement.TryGetProperty("items", out var list) && list.ValueKind == JsonValueKind.Array)
            {
                foreach (var entry in list.EnumerateArray())
                {
                    var version = Text(entry, "version");
                    if (string.IsNullOrWhiteSpace(version))
                        continue;
                    items.Add(new AppCastItem
                    {
                        Version = version,
                        DownloadLink = Text(entry, "url") ?? "",
                        DownloadSignature = Text(entry, "signature"),
                        ReleaseNotesLink = Text(entry, "release_notes_link"),
                        UpdateSize = entry.TryGetProperty("size", out var size) && size.TryGetInt64(out var bytes) ? bytes : 0,
                    });
                }
            }
            return new LiteFetchResult(true, items, null);
        }
        catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException or JsonException or InvalidOperationException)
        {
            return new LiteFetchResult(false, [], ex.Message);
        }
    }

    /// <summary>The newest item of the feed against <paramref name="current"/>.</summary>
    public ReleaseCheckResult Compare(LiteFetchResult result, Version current)
    {
        var latest = Latest(result);
        if (!result.Fetched || latest is null)
            return ReleaseCheckResult.Empty with { Source = "liteupdater", Error = result.Error };
        var available = VersionComparer.Parse(latest.Version) > current;
        return new ReleaseCheckResult(
            available, current.ToString(), latest.Version.Trim().TrimStart('v', 'V'),
            available ? latest.DownloadLink : null, latest.ReleaseNotesLink, null,
            latest.DownloadSignature, latest.UpdateSize > 0 ? latest.UpdateSize : null,
            "liteupdater", UpdateChannels.Stable);
    }

    /// <summary>The item to download: the newest one; when it has no download link and
    /// <paramref name="requireExactLatestMatch"/> is false, the newest one that has.</summary>
    public bool TryGetItem(LiteFetchResult result, out AppCastItem? item, bool requireExactLatestMatch)
    {
        var latest = Latest(result);
        item = latest is not null && !string.IsNullOrWhiteSpace(latest.DownloadLink) ? latest
            : requireExactLatestMatch ? null
            : result.Items.Where(i => !string.IsNullOrWhiteSpace(i.DownloadLink))
                          .MaxBy(i => VersionComparer.Parse(i.Version));
        return item is not null;
    }

    private static AppCastItem? Latest(LiteFetchResult result)
        => result.Items.MaxBy(i => VersionComparer.Parse(i.Version));

    private static string? Text(JsonElement entry, string name)
        => entry.TryGetProperty(name, out var value) && value.ValueKind == JsonValueKind.String ? value.GetString() : null;
}

public static class InstallerLauncher
{
    /// <summary>
    /// Starts the Inno Setup installer silently; with <paramref name="restart"/> it closes and restarts the app.
    /// Windows only: false elsewhere, or when the installer cannot be started.
    /// </summary>
    public static bool RunInnoWithRestart(string installerPath, bool restart)
    {
        if (!OperatingSystem.IsWindows())
            return false;
        try
        {
            var args = "/SILENT /SUPPRESSMSGBOXES /NORESTART" + (restart ? " /CLOSEAPPLICATIONS /RESTARTAPPLICATIONS" : "");
            return Process.Start(new ProcessStartInfo(installerPath, args) { UseShellExecute = true }) != null;
        }
        catch (Exception)
        {
            return false;
        }
    }
}
