// Stands in for the legacy NetSparkle library (namespace NetSparkle, not served on NuGet): one release of a
// Sparkle RSS app cast. Written from the calls of TeamCityManager (src/DorvoZa/Identity/Updates) and of
// DorvoZa.Updater.Services.UpdateChecker.
using System.Xml.Linq;

namespace NetSparkle
{
    public class AppCastItem
    {
        internal static readonly XNamespace Sparkle = "http://www.andymatuschak.org/xml-namespaces/sparkle";

        public string? Version { get; set; }
        public string DownloadLink { get; set; } = "";

        /// <summary>Reads an &lt;item&gt; of a Sparkle RSS feed into <paramref name="target"/>; false when it has
        /// no enclosure url or version.</summary>
        public static bool TryRead(XElement item, AppCastItem target)
        {
            var enclosure = item.Element("enclosure");
            var url = (string?)enclosure?.Attribute("url");
            var version = (string?)enclosure?.Attribute(Sparkle + "version") ?? (string?)item.Element(Sparkle + "version");
            if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(version))
                return false;
            target.Version = version;
            target.DownloadLink = url;
            return true;
        }
    }
}

namespace NetSparkle.Enums
{
    /// <summary>What the user answered to a found update.</summary>
    public enum UserResponse
    {
        Install,
        Skip,
        Cancelled,
        DownloadFailed,
        DismissUpdateForNow,
    }
}

namespace NetSparkle.Models
{
    using NetSparkle.Enums;

    /// <summary>A found update (<see cref="Sparkle.UpdateAvailable"/>) or the user's answer to it
    /// (<see cref="Sparkle.UserRespondedToUpdate"/>).</summary>
    public class UpdateDetectedEventArgs : EventArgs
    {
        public UpdateDetectedEventArgs(AppCastItem latestVersion, UserResponse? userResponse)
        {
            LatestVersion = latestVersion;
            UserResponse = userResponse;
        }

        public AppCastItem LatestVersion { get; }
        /// <summary>Null while the user has not answered (a found update).</summary>
        public UserResponse? UserResponse { get; }
    }

    public class UpdateCheckFailedEventArgs : EventArgs
    {
        public UpdateCheckFailedEventArgs(Exception error) => Error = error;

        public Exception Error { get; }
    }

    public class DownloadProgressEventArgs : EventArgs
    {
        public DownloadProgressEventArgs(int progressPercentage) => ProgressPercentage = progressPercentage;

        public int ProgressPercentage { get; }
    }

    /// <summary>A downloaded update file.</summary>
    public class DownloadedFile
    {
        public DownloadedFile(string diskLocation) => DiskLocation = diskLocation;

        public string DiskLocation { get; }
    }
}

namespace NetSparkle.Interfaces
{
    using NetSparkle.Models;

    /// <summary>State of the updater's check and download (<see cref="Sparkle.UpdateChecker"/>).</summary>
    public interface IUpdateCheckState
    {
        /// <summary>The file of the last finished download; null when nothing was downloaded.</summary>
        DownloadedFile? DownloadPathForUpdate { get; }
    }
}
