// Stands in for the NetSparkleUpdater library (not served on NuGet): the result of a quiet check of an app
// cast, written from the calls of the updaters of src/DorvoZa/Identity, the console updater (src/ConsoleUpdater.cs),
// the WPF tuner app and the signed update engine (the last two take it apart as (status, just updated, item)).
using System.Collections.Concurrent;
using NetSparkleUpdater.Enums;

namespace NetSparkleUpdater
{
    public class UpdateInfo
    {
        public UpdateInfo(UpdateStatus status, List<AppCastItem>? updates, LatestVersionInfo? latestVersion, bool justUpdated)
        {
            Status = status;
            Updates = updates;
            LatestVersion = latestVersion;
            JustUpdated = justUpdated;
        }

        public UpdateStatus Status { get; }

        /// <summary>The releases newer than the installed version, newest first; null when none could be read.</summary>
        public List<AppCastItem>? Updates { get; }

        /// <summary>The newest release of the app cast compared with the installed app; null when the app cast
        /// could not be read or holds no release.</summary>
        public LatestVersionInfo? LatestVersion { get; }

        /// <summary>The running version differs from the one seen at the previous check.</summary>
        public bool JustUpdated { get; }

        public void Deconstruct(out UpdateAvailability status, out bool justUpdated, out AppCastItem? item)
        {
            status = Status switch
            {
                UpdateStatus.UpdateAvailable => UpdateAvailability.UpdateAvailable,
                UpdateStatus.UpdateNotAvailable => UpdateAvailability.UpdateNotAvailable,
                _ => UpdateAvailability.CouldNotDetermine,
            };
            justUpdated = JustUpdated;
            item = Status == UpdateStatus.UpdateAvailable ? Updates?.FirstOrDefault() : null;
        }
    }

    /// <summary>The newest release of an app cast next to the installed app.</summary>
    public class LatestVersionInfo
    {
        public LatestVersionInfo(AppCastItem newest, Version installed, UpdateStatus status)
        {
            Version = newest.Version;
            AppVersion = installed.ToString();
            AppVersionInstalled = installed.ToString();
            AppVersionShort = new Version(installed.Major, installed.Minor, Math.Max(installed.Build, 0)).ToString();
            AppVersionLong = new Version(installed.Major, installed.Minor, Math.Max(installed.Build, 0), Math.Max(installed.Revision, 0)).ToString();
            Status = status;
            AppNewVersionAvailable = status == UpdateStatus.UpdateAvailable;
            IsDowngrade = SparkleUpdater.TryParseVersion(newest.Version, out var v) && v < installed;
            ArgumentsInstalled = string.Join(' ', Environment.GetCommandLineArgs().Skip(1));
            JsonMetadataDict = newest.JsonMetadataDict;
            if (newest.JsonMetadataDict != null)
                foreach (var pair in newest.JsonMetadataDict)
                    ChannelDetails[pair.Key] = pair.Value;
            if (!string.IsNullOrEmpty(newest.Title))
                ChannelDetails["title"] = newest.Title;
        }

        /// <summary>Version of the newest release of the app cast.</summary>
        public string Version { get; }
        public string AppVersion { get; }
        public string AppVersionInstalled { get; }
        /// <summary>Installed version as major.minor.build.</summary>
        public string AppVersionShort { get; }
        /// <summary>Installed version as major.minor.build.revision.</summary>
        public string AppVersionLong { get; }
        public UpdateStatus Status { get; }
        public bool AppNewVersionAvailable { get; }
        /// <summary>The newest release is older than the installed app.</summary>
        public bool IsDowngrade { get; }
        /// <summary>This stand-in uninstalls nothing.</summary>
        public bool AppIsUnInstalling => false;
        /// <summary>Command line arguments of the running app.</summary>
        public string ArgumentsInstalled { get; }
        /// <summary>What the newest release says about its channel (its JSON metadata and title).</summary>
        public Dictionary<string, string> ChannelDetails { get; } = new();
        public ConcurrentDictionary<string, string>? JsonMetadataDict { get; }
    }
}

namespace NetSparkleUpdater.AppCastHandlers
{
    /// <summary>Picks the releases of an app cast that are offered as updates (<see cref="SparkleUpdater.UpdateFeedReader"/>).</summary>
    public class AppCastReader
    {
        /// <summary>Releases newer than <paramref name="installed"/>, newest first.</summary>
        public virtual List<AppCastItem> GetAvailableUpdates(IEnumerable<AppCastItem> items, Version installed)
            => items.Where(item => SparkleUpdater.TryParseVersion(item.Version, out var v) && v > installed)
                    .OrderByDescending(item => SparkleUpdater.TryParseVersion(item.Version, out var v) ? v : null)
                    .ToList();
    }
}
