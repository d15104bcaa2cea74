/*
 * Offers a POST endpoint that works only in Development: it finds the DorvoZa.Web app directory
 * under the content root and passes it to DashboardDevLauncher, answering with the launch result
 * or a problem response.
 */
namespace DorvoZa.Identity;

using System.Linq;
using Microsoft.AspNetCore.Mvc;

[ApiController]
[Route("api/dashboard-dev")]
public sealed class DashboardDevLauncherController : ControllerBase
{
    private readonly IWebHostEnvironment host;

    public DashboardDevLauncherController(IWebHostEnvironment host)
    {
        this.host = host;
    }

    /// <summary>
    /// Launches the Dashboard app with transient args (Development only).
    /// Live Split Map can iterate here without editing applicationUrl/start-dev.ps1.
    /// </summary>
    [HttpPost("lmu-replay-map")]
    public IActionResult LaunchLmuReplayMap()
    {
        // Outside Development the endpoint returns 404, so it looks as if it does not exist.
        if (!this.host.IsDevelopment())
        {
            return this.NotFound();
        }

        var root = this.host.ContentRootPath;
        // Searches the whole content root for DorvoZa.Web directories. Paths are switched to
        // forward slashes so the "/apps/" test also matches Windows paths, release and publish
        // copies are dropped, and the most recently written directory is chosen.
        var dashAppDir =
            Directory.GetDirectories(root, "DorvoZa.Web", SearchOption.AllDirectories)
                     .Select(static dir => dir.Replace('\\', '/'))
                     .Where(static dir =>
                         dir.Contains("/apps/", StringComparison.OrdinalIgnoreCase)
                         && !dir.Contains("/release/", StringComparison.OrdinalIgnoreCase)
                         && !dir.Contains("/publish/", StringComparison.OrdinalIgnoreCase))
                     .OrderByDescending(Directory.GetLastWriteTimeUtc)
                     .FirstOrDefault()?.Replace('/', Path.DirectorySeparatorChar);

        if (string.IsNullOrWhiteSpace(dashAppDir))
        {
            return this.Problem("Could not resolve Dashboard app directory.");
        }

        var response = DashboardDevLauncher.TryLaunchLmuReplayMap(dashAppDir);
        // A null result, meaning no process was started, becomes a 500 problem response.
        return response is null ? this.Problem("Failed to launch Dashboard / Live Split Map.") : this.Ok(response);
    }
}
