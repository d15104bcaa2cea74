// Stands in for the NetSparkleUpdater library (not served on NuGet): the HTTP file downloader that the
// model delivery of src/DorvoZa/Update names as its download factory's product.
namespace NetSparkleUpdater.Downloaders
{
    public class WebFileDownloader : UpdateDownloader
    {
        public WebFileDownloader(Action<long, long>? progress = null) : base(progress)
        {
        }
    }
}
