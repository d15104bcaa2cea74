/*
 * Stops any running dashboard dev processes, then starts a fresh one, either from the built Debug
 * executable or, if that fails, through "dotnet run" on the project, passing both a fixed set of
 * DASHBOARD_* environment variables. TryLaunchLmuReplayMap works out its paths from the app
 * directory, uses FindGitRepoRoot to choose the working directory and config location, and uses
 * CanRunDotnet to test each dotnet candidate before using it. It returns a record naming the route
 * taken and the new process ID, or null when neither route starts a process.
 */
namespace DorvoZa.Identity;

using System.Diagnostics;

/// <summary>
/// Starts a separate Dashboard dev instance for Live Split Map iteration.
/// Uses native dotnet exe so the *.exe becomes direct child of dotnet (watch in Task Manager).
/// Passes DASHBOARD_* env vars instead of relying on applicationUrl / start-dev.ps1.
/// </summary>
public static class DashboardDevLauncher
{
    /// <summary>
    /// Both places that build this record pass true for Started; Mode is "exe" for the executable
    /// route and "watch" for the dotnet route.
    /// </summary>
    public sealed record DashboardDevLaunchResult(
        bool Started,
        string Mode,
        int? ProcessId,
        string? Message);

    public static DashboardDevLaunchResult? TryLaunchLmuReplayMap(string dashAppDir)
    {
        // If neither dashAppDir nor any of its parents contains a .git directory, the app
        // directory itself is used as root, so DorvoZa.config is then expected there.
        var root = FindGitRepoRoot(dashAppDir) ?? dashAppDir;
        var exePath = Path.Combine(dashAppDir, "bin", "Debug", "net10.0-windows", "win-x64", "DorvoZa.Web.exe");
        var projPath = Path.Combine(dashAppDir, "DorvoZa.Web.csproj");
        var userConfigPath = Path.Combine(root, "DorvoZa.config");

        // Kills processes under both names, with their child trees, so an earlier dev instance
        // does not keep running beside the new one; each kill waits up to 3 seconds and any
        // exception is ignored.
        foreach (var name in new[] { "DorvoZaDashboard_DevIteration", Path.GetFileNameWithoutExtension(exePath) })
        {
            foreach (var p in Process.GetProcessesByName(name))
            {
                try
                {
                    p.Kill(entireProcessTree: true);
                    p.WaitForExit(3000);
                }
                catch
                {
                    // ignore
                }
            }
        }

        // Both routes get the same variables; DASHBOARD_PREFERRED_SCREEN keeps the caller's own
        // value when it is set, otherwise "1".
        var env = new Dictionary<string, string>
        {
            ["DASHBOARD_WINDOW_TITLE"] = "DorvoZa Dashboard (Dev) :51835",
            ["DASHBOARD_CONTROL_URL"] = "http://127.0.0.1:51835",
            ["DASHBOARD_USER_CONFIG_PATH"] = userConfigPath,
            ["DASHBOARD_PREFERRED_SCREEN"] = Environment.GetEnvironmentVariable("DASHBOARD_PREFERRED_SCREEN") ?? "1",
            ["DOTNET_ENVIRONMENT"] = "Development",
        };

        // The executable route is tried first; if the file is missing or Process.Start returns
        // null, control falls through to the dotnet candidates.
        if (File.Exists(exePath))
        {
            var psi = new ProcessStartInfo
            {
                FileName = exePath,
                Arguments = "--window-title \"DorvoZa Dashboard (Dev) :51835\"",
                WorkingDirectory = root,
                UseShellExecute = false,
                CreateNoWindow = false,
            };

            foreach (var kv in env)
            {
                psi.Environment[kv.Key] = kv.Value;
            }

            var process = Process.Start(psi);
            if (process is not null)
            {
                return new DashboardDevLaunchResult(
                    true,
                    "exe",
                    process.Id,
                    $"Started {Path.GetFileName(exePath)} (PID {process.Id})");
            }
        }

        // Candidates are tried in this order; an unset DOTNET_EXE gives an empty entry, which the
        // loop skips, and bare "dotnet" is resolved through PATH.
        string[] dotnetCandidates =
        [
            Environment.GetEnvironmentVariable("DOTNET_EXE") ?? "",
            @"C:\Program Files\dotnet\dotnet.exe",
            Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
                ".dotnet",
                "dotnet.exe"),
            "dotnet",
        ];

        // The method returns from inside the loop at the first candidate that passes CanRunDotnet,
        // so later candidates are never tried, even if Process.Start then returns null.
        foreach (var dotnet in dotnetCandidates)
        {
            if (string.IsNullOrWhiteSpace(dotnet) || !CanRunDotnet(dotnet))
            {
                continue;
            }

            var psi = new ProcessStartInfo
            {
                FileName = dotnet,
                WorkingDirectory = root,
                UseShellExecute = false,
                CreateNoWindow = false,
            };

            // ArgumentList quotes each item on its own, so the window title needs no manual quotes
            // here, unlike the Arguments string on the exe route; items after "--" go to the app,
            // not to dotnet.
            psi.ArgumentList.Add("run");
            psi.ArgumentList.Add("--project");
            psi.ArgumentList.Add(projPath);
            psi.ArgumentList.Add("-p:SYSAFENFrameworkAction=Run");
            psi.ArgumentList.Add("--");
            psi.ArgumentList.Add("--window-title");
            psi.ArgumentList.Add("DorvoZa Dashboard (Dev) :51835");

            foreach (var kv in env)
            {
                psi.Environment[kv.Key] = kv.Value;
            }

            var process = Process.Start(psi);
            return process is null
                ? null
                : new DashboardDevLaunchResult(
                    true,
                    "watch",
                    process.Id,
                    $"Started dotnet watch via {dotnet} (PID {process.Id})");
        }

        return null;
    }

    /// <summary>
    /// Walks upward from startDir to the first directory that contains a .git subdirectory, and
    /// returns null after passing the filesystem root.
    /// </summary>
    private static string? FindGitRepoRoot(string startDir)
    {
        var dir = new DirectoryInfo(startDir);
        while (dir is not null)
        {
            if (Directory.Exists(Path.Combine(dir.FullName, ".git")))
            {
                return dir.FullName;
            }

            dir = dir.Parent;
        }

        return null;
    }

    /// <summary>
    /// Runs the candidate with "--version", waits up to 5 seconds and requires exit code 0; any
    /// exception counts as failure. Bare "dotnet" skips the File.Exists check because it is found
    /// through PATH.
    /// </summary>
    private static bool CanRunDotnet(string path)
    {
        try
        {
            if (string.Equals(path, "dotnet", StringComparison.OrdinalIgnoreCase))
            {
                return Process.Start(new ProcessStartInfo(path, "--version")
                {
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                }) is { } p0 && p0.WaitForExit(5000) && p0.ExitCode == 0;
            }

            return File.Exists(path) && Process.Start(new ProcessStartInfo(path, "--version")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
                CreateNoWindow = true,
            }) is { } p && p.WaitForExit(5000) && p.ExitCode == 0;
        }
        catch
        {
            return false;
        }
    }
}
