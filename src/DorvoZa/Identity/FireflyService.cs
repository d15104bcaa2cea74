using System.Diagnostics;
using System.Reflection;
using DorvoZa;
using Microsoft.Extensions.Logging;

namespace DorvoZa.Identity;

public class FireflyService(ILogger<FireflyService> log, Paths paths) : IFireflyService
{
    private const string resourceName = "DorvoZa.Identity.Artefacts.Firefly_Setup.exe";

    public async Task ImportAsync()
    {
        Assembly assembly = Assembly.GetExecutingAssembly();

        // A missing resource ends the method quietly, with nothing written or started.
        if (assembly.GetManifestResourceStream(resourceName) is not Stream resourceStream)
        {
            return;
        }

        Directory.CreateDirectory(paths.ToolsPath);
        // The resource name has no path separators, so the whole
        // "DorvoZa.Identity.Artefacts.Firefly_Setup.exe" becomes the file name.
        var exePath = Path.Combine(paths.ToolsPath, Path.GetFileName(resourceName));

        // This block closes the file before the launch, so the installer can open it.
        using (var fs = File.Create(exePath))
        {
            resourceStream.CopyTo(fs);
        }

        // Runs through the shell and does not wait for the installer to exit.
        using var process = Process.Start(new ProcessStartInfo
        {
            FileName = exePath,
            UseShellExecute = true
        });
    }
}
