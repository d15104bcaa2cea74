/*
 * Starts sibling executables as hidden child processes and tracks them so they can be killed
 * together at shutdown. LaunchApp adds each started process to a shared list, and its Exited
 * handler removes it again. ShutdownManagedProcessesAsync kills whatever is still listed and then
 * empties the list. The list is touched from the caller's thread and from Exited callbacks, so
 * every access is locked. Failures are logged and shown through the feedback context unless the
 * supplied shutdown check reports shutdown in progress.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using DorvoZa.Core.Feedback;

namespace DorvoZa.Identity.Shell;

/// <summary>
/// Manages launching and monitoring sibling application processes.
/// </summary>
public class ProcessManager
{
    /// <summary>
    /// Locked on itself. Holds processes started here that have not yet been seen to exit.
    /// </summary>
    private readonly System.Collections.Generic.List<Process> _managedProcesses = new();
    private readonly IFeedbackContext _feedback;
    /// <summary>
    /// Queried on each error to choose between a user-visible message and a log-only line.
    /// </summary>
    private readonly Func<bool> _isShuttingDown;

    public ProcessManager(IFeedbackContext feedback, Func<bool> isShuttingDown)
    {
        _feedback = feedback;
        _isShuttingDown = isShuttingDown;
    }

    /// <summary>
    /// Resolves exeName against baseDir, so a relative baseDir depends on the current directory. A
    /// missing file or a start failure is logged and reported through ShowError instead of being
    /// thrown.
    /// </summary>
    public void LaunchApp(string baseDir, string exeName, string displayName, string launchData = "")
    {
        try
        {
            BootLogger.Log($"[ShellManager] Attempting to start {displayName} ({exeName})...");
            string exePath = System.IO.Path.GetFullPath(System.IO.Path.Combine(baseDir, exeName));
            if (System.IO.File.Exists(exePath))
            {
                var appDir = System.IO.Path.GetDirectoryName(exePath) ?? "";
                var startInfo = new ProcessStartInfo
                {
                    FileName = exePath,
                    WorkingDirectory = appDir,
                    UseShellExecute = false,
                    CreateNoWindow = true
                };

                // Tells the child where its context file is. The path points into the executable's
                // own folder whether or not the file exists.
                startInfo.Environment["DORVOZA_SHELL_CONTEXT_FILE"] = System.IO.Path.Combine(appDir, "shell-context.json");

                // An empty launchData passes no arguments. Otherwise the flag and value go as two
                // separate ArgumentList entries, so spaces in launchData need no quoting.
                if (!string.IsNullOrEmpty(launchData))
                {
                    startInfo.ArgumentList.Add("--dorvoza-tab");
                    startInfo.ArgumentList.Add(launchData);
                }

                var startedProcess = Process.Start(startInfo);

                // Process.Start can return null, in which case nothing is tracked and no success
                // is logged.
                if (startedProcess != null)
                {
                    lock (_managedProcesses)
                    {
                        _managedProcesses.Add(startedProcess);
                    }

                    // Required for Exited to be raised. The handler runs on a thread pool thread,
                    // hence the lock inside it.
                    startedProcess.EnableRaisingEvents = true;
                    startedProcess.Exited += (_, _) =>
                    {
                        BootLogger.Log($"[ShellManager] {displayName} process exited.");
                        lock (_managedProcesses)
                        {
                            _managedProcesses.Remove(startedProcess);
                        }
                    };

                    BootLogger.Log($"[ShellManager] Successfully started {displayName}.");
                }
            }
            else
            {
                BootLogger.Log($"[ShellManager] Could not find {exeName} at {System.IO.Path.GetFullPath(exePath)}");
                ShowError($"{displayName} Not Found", $"Could not find the {displayName} executable.");
            }
        }
        catch (Exception ex)
        {
            BootLogger.Log($"[ERROR] Exception starting {displayName}: {ex.Message}\n{ex.StackTrace}");
            ShowError("Startup Error", $"Failed to start {displayName}: {ex.Message}");
        }
    }

    /// <summary>
    /// Terminates all managed child processes to ensure no orphans remain.
    /// </summary>
    public async Task ShutdownManagedProcessesAsync()
    {
        Process[] toKill;
        lock (_managedProcesses)
        {
            toKill = _managedProcesses.ToArray();
        }

        // Iterates a snapshot so Exited handlers can remove entries without altering the
        // collection being looped over.
        foreach (var proc in toKill)
        {
            try
            {
                if (!proc.HasExited)
                {
                    BootLogger.Log($"[ShellManager] Killing orphaned process: {proc.ProcessName} ({proc.Id})");
                    // Kill(true) also ends the child's own descendants. A process that exits
                    // between the check and the kill lands in the catch and is only logged.
                    proc.Kill(true);
                }
            }
            catch (Exception ex)
            {
                BootLogger.Log($"[ShellManager] Could not kill process {proc.ProcessName}: {ex.Message}");
            }
        }

        // Gives killed processes time to exit before the list is cleared. The processes are not
        // waited on individually.
        await Task.Delay(500);
        lock (_managedProcesses)
        {
            // Clearing after the delay also drops entries whose Exited handler has not run yet.
            _managedProcesses.Clear();
        }
    }

    public void Cleanup()
    {
    }

    private void ShowError(string title, string message)
    {
        if (!_isShuttingDown())
        {
            FeedbackFlow.Micro(_feedback, title, message, FeedbackSeverity.Error);
        }
        else
        {
            BootLogger.Log($"[ShellManager] Suppressed error dialog during shutdown: {title} - {message}");
        }
    }
}
