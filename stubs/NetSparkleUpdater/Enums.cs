// Stands in for the NetSparkleUpdater library (not served on NuGet): the enums the WPF tuner app
// (src/DorvoZa_Identity) uses. Written from its callers.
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
    }
}
