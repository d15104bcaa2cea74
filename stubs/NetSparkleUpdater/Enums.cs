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
        /// <summary>A missing signature, or a checker without a valid key, lets a download through; a present
        /// signature must still be valid when there is a key.</summary>
        Unsafe,
    }

    /// <summary>What a check of the app cast found (<see cref="UpdateInfo.Status"/>).</summary>
    public enum UpdateStatus
    {
        UpdateAvailable,
        UpdateNotAvailable,
        /// <summary>The app cast could not be fetched or read.</summary>
        CouldNotDetermine,
    }

    /// <summary>How <see cref="SparkleUpdater.CustomInitiateUpdate"/> ended.</summary>
    public enum UpdateAvailabilityResult
    {
        /// <summary>The update was downloaded, checked and its installer started.</summary>
        InstallerStarted,
        /// <summary>There was nothing to download.</summary>
        NoUpdate,
        /// <summary>The download failed or its signature is not valid; nothing was started.</summary>
        DownloadFailed,
        /// <summary>The installer runs on Windows only; the checked download stays in the download folder.</summary>
        InstallerNotSupported,
        /// <summary>The update asks for a newer operating system than this one.</summary>
        AppMinimumOSVersionNotMet,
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

namespace NetSparkleUpdater.Enums
{
    /// <summary>How an installer is run; DeployAndRun: install, then start the app again.</summary>
    public enum InstallModes
    {
        DeployAndRun,
    }
}
