/*
 * Runs a release build for the configured version: the release workflow produces the files and may
 * return a ZIP path. The dependency hash is updated from that ZIP only when one exists.
 */
using System.Diagnostics;
using System.IO.Compression;
using DeployTool;

namespace DeployTool;

public class ReleaseCoordinator
{
    private readonly IDeployToolContext _context;

    public ReleaseCoordinator(IDeployToolContext context)
    {
        _context = context;
    }

    public async Task ExecuteReleaseAsync()
    {
        Console.WriteLine("Starting Release Build Process...\n");

        var loadedConfig = _context.Config;
        string version = loadedConfig.Version;

        var workflow = new ReleaseWorkflow(_context, version);
        // A null result means no ZIP was produced. The setup folder is reported either way.
        string? zipPath = await workflow.ExecuteAsync();

        Console.WriteLine("\nRelease Build Complete!");
        Console.WriteLine($"Files are ready in the '{workflow.SetupDir}' folder.");

        if (zipPath != null)
        {
            // The ZIP path and the same version are passed on for the hash update.
            var depCoordinator = new DependencyCoordinator(_context);
            depCoordinator.UpdateDependencyHash(zipPath, version);
        }
        else
        {
            Console.WriteLine(value: "Skipping dependency hash update because ZIP file was not generated.");
        }

        Console.WriteLine("\nRelease Build Finished!");
    }
}
