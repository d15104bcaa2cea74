namespace DorvoZa.Identity.AppAutoUpdater
{
    /// <summary>
    /// Desktop-app update delivery used by AppController; the controller has no actions yet, so
    /// nothing is called on it.
    /// </summary>
    public class AutoUpdateService
    {
    }
}
