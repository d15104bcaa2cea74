using System.Security.Cryptography;
using System.Text.Json;

namespace DeployTool;

/// <summary>
/// Records the SHA-256 of a release archive with its version in dependency-hash.json beside it.
/// </summary>
public class DependencyCoordinator
{
    private readonly IDeployToolContext _context;

    public DependencyCoordinator(IDeployToolContext context)
    {
        _context = context;
    }

    public void UpdateDependencyHash(string zipPath, string version)
    {
        using var stream = File.OpenRead(zipPath);
        var hash = Convert.ToHexStringLower(SHA256.HashData(stream));
        var record = new { version, file = Path.GetFileName(zipPath), sha256 = hash };
        File.WriteAllText(Path.Combine(Path.GetDirectoryName(zipPath)!, "dependency-hash.json"),
            JsonSerializer.Serialize(record, new JsonSerializerOptions { WriteIndented = true }));
    }
}
