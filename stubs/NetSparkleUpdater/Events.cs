// Stands in for the NetSparkleUpdater library (not served on NuGet): the download progress event
// arguments, named by the model delivery of src/DorvoZa/Update (it calls no member of them).
namespace NetSparkleUpdater.Events
{
    public class ItemDownloadProgressEventArgs : EventArgs
    {
    }
}
