namespace DorvoZa.Identity.Shell;

/// <summary>Start-up log: one time-stamped line per call in AppPaths.ConfigDir/boot.log.</summary>
public static class BootLogger
{
    private static readonly object Gate = new();

    public static void Log(string message)
    {
        try
        {
            lock (Gate)
            {
                Directory.CreateDirectory(AppPaths.ConfigDir);
                File.AppendAllText(Path.Combine(AppPaths.ConfigDir, "boot.log"), $"{DateTime.UtcNow:O} {message}{Environment.NewLine}");
            }
        }
        catch (IOException)
        {
        }
        catch (UnauthorizedAccessException)
        {
        }
    }
}
