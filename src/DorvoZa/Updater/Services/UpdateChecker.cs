/*
 * Checks for an application update through NetSparkle, hands the download to a separate updater
 * executable and removes leftover updater copies. RunUpdateFlow starts the external updater,
 * begins cleanup on a worker thread, then runs a silent check and blocks on a zero-count
 * semaphore. The handlers wired in RegisterEvents record what they learn in fields and properties
 * and release that semaphore. If an update is reported, NetSparkle is told to present it, and the
 * user's answer comes back through OnUserResponded. Cleanup first deletes old updater files
 * directly and falls back to a batch script for any file that stays locked.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using NetSparkle;
using NetSparkle.Enums;
using NetSparkle.Interfaces;
using NetSparkle.Models;

namespace DorvoZa.Updater.Services
{
    /// <summary>
    /// Keeps per-run update state in instance fields and properties, so a single instance is meant
    /// to drive a single RunUpdateFlow call.
    /// </summary>
    public class UpdateChecker
    {
        public string AppName { get; }

        /// <summary>
        /// Set once in the constructor to the application's base directory.
        /// </summary>
        public string? InstallPath { get; }
        public Version CurrentVersion { get; }
        public bool IsLatestVersion { get; private set; }
        public bool UpdateDownloaded { get; private set; }

        /// <summary>
        /// Built with the appcast URL from GetAppCastUrl, so the feed it checks depends on the OS
        /// and architecture at startup.
        /// </summary>
        private readonly Sparkle _sparkle;
        /// <summary>
        /// Starts at zero, so WaitAsync in RunUpdateFlow blocks until one of the update, no-update,
        /// failure or download handlers calls Release.
        /// </summary>
        private readonly SemaphoreSlim _updateSignal = new(0);

        /// <summary>
        /// Filled by the UpdateAvailable handler and read after the semaphore wait, which orders
        /// the write before the read.
        /// </summary>
        private AppCastItem? _availableUpdate;
        /// <summary>
        /// Stays null until a download completes, and can still be null afterwards if NetSparkle
        /// reports no disk location.
        /// </summary>
        private string? _downloadedInstaller;
        /// <summary>
        /// Set on the first Install answer and never cleared, so later responses are ignored.
        /// </summary>
        private bool _updateInstalling;

        /// <summary>
        /// The constructor reads the version and URL before building Sparkle and attaches the
        /// handlers last.
        /// </summary>
        public UpdateChecker(string appName = "ExternalNotionUpdater 1.0.0")
        {
            AppName = appName;
            InstallPath = AppContext.BaseDirectory;

            // Get current version
            CurrentVersion = Assembly.GetExecutingAssembly().GetName().Version
                             ?? new Version("0.0.0.0");

            // Get platform info
            var appCastUrl = GetAppCastUrl();

            // Initialize NetSparkle
            _sparkle = new Sparkle(appCastUrl);

            RegisterEvents();
        }


        #region Public API

        /// <summary>
        /// Performs the whole update flow (check → (download?) → install if user says yes).
        /// </summary>
        public async Task RunUpdateFlow()
        {
            // Start the post-exit updater if needed (do this first thing)
            StartModernUpdater();

            // Fire-and-forget cleanup of older updater versions
            _ = Task.Run(SmartCleanupOldVersions);

            // This call does not return the result; the outcome arrives through the events hooked
            // in RegisterEvents.
            await _sparkle.SilentCheckForUpdatesAtUserRequest();

            // Wait until the framework tells us whether there is an update
            await _updateSignal.WaitAsync();

            // IsLatestVersion is only set by OnNoUpdatesFound, so this branch runs after an
            // UpdateAvailable release that stored a non-null item.
            if (!IsLatestVersion && _availableUpdate is not null)
            {
                // ask the user
                _sparkle.UpdateDetected(_availableUpdate);
            }
        }

        /// <summary>
        /// Returns the full path of the file last downloaded, or <c>null</c>
        /// if no update is pending installation.
        /// </summary>
        public string? GetDownloadedInstallerPath() => _downloadedInstaller;

        #endregion

        #region NetSparkle event wiring

        private void RegisterEvents()
        {
            // The loop is started before any handler below is attached.
            _sparkle.StartLoop(false, true);

            _sparkle.UpdateAvailable += (_, e) =>
            {
                // Store the item before releasing, because the waiting RunUpdateFlow reads it as
                // soon as the semaphore opens.
                _availableUpdate = e.LatestVersion;
                _updateSignal.Release();
            };
            _sparkle.UserRespondedToUpdate += OnUserResponded;

            // Progress is only written to the console; nothing else observes it.
            _sparkle.DownloadMadeProgress += (_, args) =>
                Console.WriteLine($"Download progress: {args.ProgressPercentage}%");

            _sparkle.DownloadFileCompleted += OnDownloadCompleted;

            _sparkle.NoUpdatesFound += OnNoUpdatesFound;
            _sparkle.UpdateCheckFailed += OnUpdateCheckFailed;
        }

        /// <summary>
        /// Receives the user's answer to the prompt raised by UpdateDetected in RunUpdateFlow.
        /// </summary>
        private void OnUserResponded(object? sender, UpdateDetectedEventArgs e)
        {
            if (_updateInstalling)
                return;

            switch (e.UserResponse)
            {
                // Install launches the external updater and schedules a process exit 250 ms later.
                case UserResponse.Install:
                    _updateInstalling = true;
                    // Process.Start inside StartModernUpdater runs before its first await, so the
                    // updater has already been launched or skipped when this line returns.
                    _ = StartModernUpdater();   // intentionally fire-and-forget

                    // Exit code 0 is used after the delay, whatever the updater launch reported.
                    Task.Delay(250).ContinueWith(_ =>
                        Environment.Exit(0)
                    );
                    break;
                case UserResponse.Skip:
                    RestartAssembly();
                    break;
                case UserResponse.Cancelled:
                    RestartAssembly();
                    break;

                case UserResponse.DownloadFailed:
                    RestartAssembly();
                    break;

                case UserResponse.DismissUpdateForNow:
                    RestartAssembly();
                    break;
            }

            RestartAssembly(); // Default to continuing with the current version
        }

        /// <summary>
        /// A cancelled or failed download leaves _downloadedInstaller and UpdateDownloaded
        /// unchanged.
        /// </summary>
        private void OnDownloadCompleted(object? sender, AsyncCompletedEventArgs e)
        {
            if (e.Cancelled || e.Error != null)
            {
                Console.WriteLine("Download error.");
                RestartAssembly();
                return;
            }

            // Read from NetSparkle's own download record rather than from the event arguments.
            _downloadedInstaller =
                _sparkle.UpdateChecker.DownloadPathForUpdate?.DiskLocation;
            UpdateDownloaded = true;
            Console.WriteLine($"Update downloaded to: {_downloadedInstaller}");

            // Releases the semaphore too, so a download that finishes while RunUpdateFlow is still
            // waiting also ends the wait.
            _updateSignal.Release();
        }

        private void OnNoUpdatesFound(object? sender, AppCastItem e)
        {
            // This is the only place IsLatestVersion becomes true, which suppresses the prompt in
            // RunUpdateFlow.
            IsLatestVersion = true;
            Console.WriteLine("No updates found. Already on latest version.");
            _updateSignal.Release();
            RestartAssembly();
        }

        private void OnUpdateCheckFailed(object? sender, UpdateCheckFailedEventArgs e)
        {
            Console.WriteLine("Update check failed.");
            // Releasing here lets RunUpdateFlow finish instead of waiting forever when the check
            // fails.
            _updateSignal.Release();
            RestartAssembly();
        }

        #endregion

        #region Helper methods

        private void RestartAssembly()
        {
        }

        /// <summary>
        /// Callers discard the returned task, so every failure is caught and logged here instead of
        /// propagating.
        /// </summary>
        private async Task StartModernUpdater()
        {
            try
            {
                var currentDir = AppContext.BaseDirectory;
                var mainUpdaterPath = Path.Combine(currentDir, "IxviVexAppManager.exe");
                var backupUpdaterPath = Path.Combine(currentDir, "IxviVexAppManager_backup.exe");

                // Pick the main updater, falling back to the backup copy
                string? updaterToUse = null;

                // The main executable wins when both exist; the backup is used only when the main
                // one is missing.
                if (File.Exists(mainUpdaterPath))
                {
                    updaterToUse = mainUpdaterPath;
                }
                else if (File.Exists(backupUpdaterPath))
                {
                    updaterToUse = backupUpdaterPath;
                }

                // With neither file present the method logs and returns without starting anything.
                if (updaterToUse == null)
                {
                    Console.WriteLine("No modern updater found - skipping update process");
                    return;
                }

                // When reached from the start of RunUpdateFlow, _downloadedInstaller is still
                // null, so the argument is --auto-update followed by an empty quoted path.
                Console.WriteLine($"Starting updater: {updaterToUse}");

                // Start the updater process
                var startInfo = new System.Diagnostics.ProcessStartInfo
                {
                    FileName = updaterToUse,
                    Arguments = $"--auto-update \"{_downloadedInstaller}\"",
                    UseShellExecute = true,
                    CreateNoWindow = false
                };

                // Process.Start can return null, which takes the else branch below instead of
                // throwing.
                var process = System.Diagnostics.Process.Start(startInfo);
                if (process != null)
                {
                    Console.WriteLine($"Updater started successfully (PID: {process.Id})");

                    // Give the updater a moment to start
                    await Task.Delay(1000);
                }
                else
                {
                    Console.WriteLine("Failed to start updater process");
                    RestartAssembly();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error starting updater: {ex.Message}");
                // Fall back to restarting normally
                RestartAssembly();
            }
        }

        /// <summary>
        /// Smart cleanup that tries to clean up old updaters even if they're not in backup names
        /// </summary>
    private void SmartCleanupOldVersions()
        {
            try
            {
                // Runs on a thread-pool thread from Task.Run, so the blocking retries in
                // CleanupOldUpdaterFile do not hold up the update check.
                var currentDir = AppContext.BaseDirectory;
                // The main and backup updater are the ones StartModernUpdater runs, so they stay
                var possibleUpdaterNames = new[]
                {
                    "IxviVexAppManager_old.exe",
                    "IxviVexAppManager_temp.exe"
                };

                foreach (var updaterName in possibleUpdaterNames)
                {
                    var updaterPath = Path.Combine(currentDir, updaterName);
                    // Short-circuits: a missing file or a successful delete moves on, and only a
                    // file still locked after three attempts reaches the queueing below.
                    if (!File.Exists(updaterPath) || CleanupOldUpdaterFile(updaterPath))
                    {
                        continue;
                    }

                    Console.WriteLine($"Will remove on next startup: {updaterName}");
                    _ = QueueFileForDeletion(updaterPath);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Smart cleanup failed: {ex.Message}");
            }
        }

        /// <summary>
        /// Cleans up old updater files after a successful update
        /// </summary>
        private static bool CleanupOldUpdaterFile(string oldUpdaterPath)
        {
            try
            {
                // A file already gone counts as cleaned up.
                if (!File.Exists(oldUpdaterPath))
                    return true;

                // Try to delete the old updater
                for (int i = 0; i < 3; i++)
                {
                    try
                    {
                        File.Delete(oldUpdaterPath);
                        Console.WriteLine($"Successfully cleaned up old updater: {oldUpdaterPath}");
                        return true;
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine($"Cleanup attempt {i + 1} failed: {ex.Message}");

                        // Three attempts with waits of 2000 × (i + 1) ms after the first two
                        // failures, so one locked file can block this thread for about 6 s.
                        if (i < 2) // Don't delay on the last attempt
                        {
                            // Wait blocks synchronously, which is acceptable only because the
                            // caller already runs off the main flow.
                            Task.Delay(2000 * (i + 1)).Wait(); // 2s, 4s
                        }
                    }
                }

                // Reached only after all three deletes throw, which triggers the batch-script
                // fallback in the caller.
                return false; // Failed to clean up after all attempts
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Failed to cleanup old updater: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// All work is synchronous, and it returns a completed task on every path, including
        /// errors.
        /// </summary>
        private static Task QueueFileForDeletion(string filePath)
        {
            try
            {
                if (!File.Exists(filePath))
                    return Task.CompletedTask;

                // Create a deletion batch file that will run after this app exits
                var currentDir = AppContext.BaseDirectory;
                // The script is named from the local time to the second and placed in the
                // application's base directory.
                var deleteScript = Path.Combine(currentDir, $"delete_{DateTime.Now:yyyyMMdd_HHmmss}.bat");

                // The script waits 3 s for this process to exit, retries the delete every second
                // until the file is gone, then deletes itself.
                var scriptContent = $@"@echo off
echo Waiting for main application to close...
timeout /t 3 /nobreak >nul 2>&1

echo Deleting old updater...
:retry
del /f ""{filePath}"" >nul 2>&1
if exist ""{filePath}"" (
    timeout /t 1 /nobreak >nul 2>&1
    goto retry
)

echo Cleanup completed.
del ""{deleteScript}"" >nul 2>&1
";
                File.WriteAllText(deleteScript, scriptContent);

                // Start the deletion script without waiting
                var startInfo = new System.Diagnostics.ProcessStartInfo
                {
                    FileName = deleteScript,
                    UseShellExecute = true,
                    CreateNoWindow = true,
                    WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden
                };

                // Started without waiting, so the script can outlive this process.
                System.Diagnostics.Process.Start(startInfo);
                Console.WriteLine($"Queued old updater for deletion: {Path.GetFileName(filePath)}");
                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Failed to queue file for deletion: {ex.Message}");
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// Builds the appcast URL for the current operating system and architecture
        /// </summary>
        private string? GetAppCastUrl()
        {
            // Only x64 and Arm64 map to a segment; any other architecture yields null.
            string? arch = RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => "x64",
                Architecture.Arm64 => "arm64",
                _ => null
            };

            // Checked in order, with null for any other OS.
            string? osPath = OperatingSystem.IsWindows() ? "windows" :
                     OperatingSystem.IsMacOS() ? "macos" :
                     OperatingSystem.IsLinux() ? "linux" :
                     null;

            // A null segment interpolates as an empty string; Windows x64 gives
            // /updates/windows/x64/appcast.xml, while an unmapped architecture on Linux gives
            // /updates/linux//appcast.xml.
            return $"https://{Rest.baseUri}/updates/{osPath}/{arch}/appcast.xml";
        }

        #endregion

    }
}
