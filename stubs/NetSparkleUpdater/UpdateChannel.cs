// Stands in for the NetSparkleUpdater library (not served on NuGet): an update channel the user can
// follow, written from the calls of the update-channel converter (src/DalmeVio/Converters).
namespace NetSparkleUpdater
{
    public class UpdateChannel
    {
        /// <summary>The channel's name, one of the <see cref="Enums.ReleaseChannel"/> names.</summary>
        public string Name { get; set; } = "";

        /// <summary>Whether updates are taken from this channel.</summary>
        public bool UseChannel { get; set; }
    }
}
