// Stands in for the NetSparkleUpdater library (not served on NuGet): the enums the WPF tuner app
// (src/DorvoZa_Identity) and the signed update engine (src/DorvoZa/Update) use. Written from their callers.
namespace NetSparkleUpdater.Enums
{
    /// <summary>What <see cref="SparkleUpdater.CheckForUpdatesQuietly"/> found.</summary>
    public enum UpdateAvailability
    {
        UpdateAvailable,
        UpdateNotAvailable,
        /// <summary>The app cast could not be fetched or read.</summary>
        CouldNotDetermine,
    }

    /// <summary>How strictly downloads are checked; Strict: every download needs a valid signature.</summary>
    public enum SecurityMode
    {
        Strict,
        /// <summary>Only downloaded update files need a valid signature; the app cast is checked by its generator.</summary>
        OnlyVerifySoftwareDownloads,
    }

    /// <summary>Outcome of an <see cref="Interfaces.ISignatureVerifier"/> check.</summary>
    public enum ValidationResult
    {
        Invalid,
        Valid,
    }

    /// <summary>What the updater does once it found an update; DownloadNoInstall: fetch it, start nothing.</summary>
    public enum UserInteractionMode
    {
        DownloadNoInstall,
    }
}

namespace NetSparkleUpdater.Enums
{
    /// <summary>The release channels an app cast can offer, as the update-channel converters list them.</summary>
    public enum ReleaseChannel
    {
        Stable,
        Beta,
        Dev,
        Canary,
    }
}
