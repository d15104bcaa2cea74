// Stands in for the NetSparkleUpdater library (not served on NuGet): a parsed app cast, as the signed
// update engine (src/DorvoZa/Update) builds it through its own IAppCastGenerator.
namespace NetSparkleUpdater
{
    public class AppCast
    {
        public List<AppCastItem> Items { get; set; } = new();
    }
}
