using System.Diagnostics;

/// <summary>
/// Starts other programs for the app's tools.
/// </summary>
public static class SystemIntegration
{
    /// <summary>
    /// Starts the program with its arguments. Gives its exit code when waiting for it, otherwise 0;
    /// -1 when no process was started.
    /// </summary>
    public static int LaunchApp(string appPath, string arguments, bool waitForExit)
    {
        using var process = Process.Start(new ProcessStartInfo(appPath, arguments) { UseShellExecute = false });
        if (process is null) return -1;
        if (!waitForExit) return 0;
        process.WaitForExit();
        return process.ExitCode;
    }
}
