using System.Diagnostics;
using System.Reflection;
using DorvoZa.Identity;
using Microsoft.Extensions.Logging;

namespace DorvoZa.Identity;

public class FireflyService2(ILogger<FireflyService2> log, Paths paths) : IFireflyService
{
    /// <summary>
    /// Manifest lookups are case-sensitive, so "DorvoZa" finds only a resource named with that
    /// exact casing.
    /// </summary>
    private const string resourceName = "DorvoZa.Identity.Artefacts.Firefly_Setup.exe";

    public async Task ImportAsync()
    {
        Assembly assembly = Assembly.GetExecutingAssembly();

        // If nothing matches, the method returns without writing or starting anything.
        if (assembly.GetManifestResourceStream(resourceName) is not Stream resourceStream)
        {
            return;
        }

        Directory.CreateDirectory(paths.ToolsPath);
        // The file is named "DorvoZa.Identity.Artefacts.Firefly_Setup.exe", the whole resource
        // name.
        var exePath = Path.Combine(paths.ToolsPath, Path.GetFileName(resourceName));

        // Every call overwrites any earlier copy.
        using (var fs = File.Create(exePath))
        {
            resourceStream.CopyTo(fs);
        }

        using var process = Process.Start(new ProcessStartInfo
        {
            FileName = exePath,
            UseShellExecute = true
        });
    }
}
