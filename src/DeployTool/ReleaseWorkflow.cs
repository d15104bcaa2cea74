using System.IO.Compression;

namespace DeployTool;

/// <summary>
/// Packs the release files in the Setup folder (under the working directory) into
/// DorvoZa-{version}.zip beside it. Gives the archive's path, or null when the folder holds no files.
/// </summary>
public class ReleaseWorkflow
{
    private readonly IDeployToolContext _context;
    private readonly string _version;

    public ReleaseWorkflow(IDeployToolContext context, string version)
    {
        _context = context;
        _version = version;
    }

    public string SetupDir { get; } = Path.Combine(Directory.GetCurrentDirectory(), "Setup");

    public async Task<string?> ExecuteAsync()
    {
        if (!Directory.Exists(SetupDir) || !Directory.EnumerateFiles(SetupDir, "*", SearchOption.AllDirectories).Any())
            return null;

        var zipPath = Path.Combine(Path.GetDirectoryName(SetupDir)!, $"DorvoZa-{_version}.zip");
        File.Delete(zipPath);
        await ZipFile.CreateFromDirectoryAsync(SetupDir, zipPath, CompressionLevel.Optimal, false);
        return zipPath;
    }
}
