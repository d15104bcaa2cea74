namespace DorvoZa.Web.Identity.Models.Apps
{
    /// <summary>
    /// One app server of the catalogue IAppServerManager describes (no implementation exists).
    /// </summary>
    public class AppServerConfig
    {
    }
}
