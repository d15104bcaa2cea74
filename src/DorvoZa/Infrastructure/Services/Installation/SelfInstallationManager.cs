/*
 * Installs the running program for the current user by copying the files next to its executable
 * into a folder under local application data. It then adds Start Menu and desktop shortcuts
 * through a hidden PowerShell process and writes an uninstall entry in the current user's registry
 * hive. IsInstalled and GetInstalledVersion detect an install from the running path, that folder,
 * the registry entry and file product versions. UninstallAsync reverses these steps. Exceptions
 * are caught everywhere: detection returns false or null, install and uninstall return a failed
 * InstallationResult, and the helper steps only write to debug output.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DorvoZa.Features.SoftwareSelection.Models;
using DorvoZa.Features.SoftwareSelection.Services;
using Microsoft.Win32;

namespace DorvoZa.Infrastructure.Services.Installation
{
    /// <summary>
    /// Manages installation, uninstallation, and detection of DorvoZa on Windows.
    /// </summary>
    public class SelfInstallationManager
    {
        /// <summary>
        /// Target folder, %LOCALAPPDATA%\Programs\DorvoZa; it lives under the user profile, so no
        /// elevation is needed. InstallAsync wipes and refills it, UninstallAsync deletes it, and
        /// both detection methods look for DorvoZa.exe inside it.
        /// </summary>
        private static readonly string AppDataInstallPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "Programs",
            "DorvoZa");

        /// <summary>
        /// Separate folder, %LOCALAPPDATA%\DorvoZa\installer. A process running from here is never
        /// reported as installed, and the folder is deleted at the start of every install and at
        /// the end of an uninstall.
        /// </summary>
        private static readonly string InstallerRuntimePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "DorvoZa",
            "installer");

        /// <summary>
        /// Relative path under HKEY_CURRENT_USER, so the entry is per-user. It is written by
        /// RegisterUninstallEntry, read for ExecutablePath by GetInstalledVersion and deleted by
        /// RemoveRegistryEntry.
        /// </summary>
        private const string UninstallKey = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\DorvoZa";

        /// <summary>
        /// Checks are made in order. No path for the current executable gives false, and running
        /// from inside the installer runtime folder gives false. Running from the install folder
        /// itself gives true. Otherwise the result is true only if the installed DorvoZa.exe exists
        /// and its ProductVersion string exactly matches that of the running executable, so an
        /// older or newer copy gives false. Any exception, including one from reading MainModule,
        /// also gives false.
        /// </summary>
        public bool IsInstalled()
        {
            try
            {
                var process = Process.GetCurrentProcess();
                var mainModule = process.MainModule;
                var currentPath = mainModule?.FileName;
                
                if (string.IsNullOrEmpty(currentPath)) 
                {
                    return false;
                }

                var currentDir = Path.GetDirectoryName(currentPath);
                var installExe = Path.Combine(AppDataInstallPath, "DorvoZa.exe");
                
                if (!string.IsNullOrEmpty(currentDir))
                {
                    // This is a prefix test, so any subfolder of the runtime path also counts as
                    // the installer.
                    if (currentDir.StartsWith(InstallerRuntimePath, StringComparison.OrdinalIgnoreCase))
                    {
                        return false;
                    }

                    // Both sides go through GetFullPath and lose any trailing separator before
                    // comparing, so "...\DorvoZa\" and "...\dorvoza" count as the same folder.
                    var normalizedCurrentDir = Path.GetFullPath(currentDir)
                        .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                    var normalizedInstallDir = Path.GetFullPath(AppDataInstallPath)
                        .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

                    if (string.Equals(normalizedCurrentDir, normalizedInstallDir, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                    
                    // Reached when running from somewhere else, such as an extracted package. The
                    // installed copy counts only when its version equals the running one.
                    if (File.Exists(installExe))
                    {
                        var info = FileVersionInfo.GetVersionInfo(installExe);
                        var ourInfo = FileVersionInfo.GetVersionInfo(currentPath);
                        return info.ProductVersion == ourInfo.ProductVersion;
                    }
                }
                
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The registry's ExecutablePath is tried first, but only if that file still exists. Next
        /// comes the default DorvoZa.exe in the install folder. Null means neither file was found,
        /// or an error occurred. The returned ProductVersion can itself be null.
        /// </summary>
        public string? GetInstalledVersion()
        {
            try
            {
                string? exePath = null;

                // The registry is read only on Windows; elsewhere exePath stays null and only the
                // default folder is checked.
                if (OperatingSystem.IsWindows())
                using (var key = Registry.CurrentUser.OpenSubKey(UninstallKey))
                {
                    if (key != null)
                    {
                        exePath = key.GetValue("ExecutablePath") as string;
                    }
                }

                if (!string.IsNullOrEmpty(exePath) && File.Exists(exePath))
                {
                    var info = FileVersionInfo.GetVersionInfo(exePath);
                    return info.ProductVersion;
                }

                var appDataExePath = Path.Combine(AppDataInstallPath, "DorvoZa.exe");
                if (File.Exists(appDataExePath))
                {
                    var info = FileVersionInfo.GetVersionInfo(appDataExePath);
                    return info.ProductVersion;
                }

                return null;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"Error getting installed version: {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// The file and process work runs on a thread-pool thread through Task.Run. A failed step
        /// returns early, leaving anything already copied or created in place.
        /// </summary>
        public async Task<InstallationResult> InstallAsync()
        {
            return await Task.Run(() =>
            {
                try
                {
                    CleanupInstallerRuntimeArtifacts();

                    var currentPath = Process.GetCurrentProcess().MainModule?.FileName;
                    if (string.IsNullOrEmpty(currentPath))
                        return InstallationResult.Failure(LocalizationService.GetString("InstallResult.CannotDetermineCurrentPath", "Nu pot determina calea curentă"));

                    var currentDir = Path.GetDirectoryName(currentPath);
                    if (string.IsNullOrEmpty(currentDir))
                        return InstallationResult.Failure(LocalizationService.GetString("InstallResult.CannotDetermineCurrentDirectory", "Nu pot determina directorul curent"));

                    // Create AppData installation directory
                    if (Directory.Exists(AppDataInstallPath))
                    {
                        // Any earlier install is removed completely, so files dropped from the new
                        // package don't linger.
                        Directory.Delete(AppDataInstallPath, true);
                    }
                    Directory.CreateDirectory(AppDataInstallPath);

                    // Copy all files from current directory to AppData

                    foreach (var file in Directory.GetFiles(currentDir))
                    {
                        // Directory.GetFiles is not recursive: only files directly beside the
                        // executable are copied, never subfolders. SelfInstaller.exe is skipped,
                        // and existing targets are overwritten.
                        var fileName = Path.GetFileName(file);
                        if (fileName.Equals("SelfInstaller.exe", StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }

                        var destPath = Path.Combine(AppDataInstallPath, fileName);
                        File.Copy(file, destPath, true);
                    }

                    // Now point to the installed executable
                    string installedExe = Path.Combine(AppDataInstallPath, "DorvoZa.exe");

                    // The package must contain DorvoZa.exe; shortcuts and registry all point to
                    // it.
                    if (!File.Exists(installedExe))
                        return InstallationResult.Failure(LocalizationService.GetString("InstallResult.ExecutableNotFound", "DorvoZa.exe lipsă"));

                    // Create Start Menu shortcut
                    CreateStartMenuShortcut(installedExe);
                    // Failures in either shortcut are only logged inside the helpers and don't
                    // fail the install.
                    CreateDesktopShortcut(installedExe);

                    // Registration is the one step after copying whose failure fails the whole
                    // install; the copied files and shortcuts are kept.
                    if (!RegisterUninstallEntry(installedExe))
                    {
                        return InstallationResult.Failure(
                            LocalizationService.Format(
                                "InstallResult.RegistrationFailed",
                                "Registrarea în sistem a eșuat. Verifică logurile.",
                                AppDataInstallPath));
                    }
                    
                    // The reported version comes from the running executable, not the copy, with
                    // "1.0.0" when it has none.
                    string version = Process.GetCurrentProcess().MainModule?.FileName is string p && File.Exists(p)
                        ? FileVersionInfo.GetVersionInfo(p).ProductVersion ?? "1.0.0"
                        : "1.0.0";

                    return InstallationResult.SuccessResult(
                        version,
                        LocalizationService.Format("InstallResult.InstalledLocation", "Instalat în {0}", AppDataInstallPath));
                }
                catch (Exception ex)
                {
                    return InstallationResult.Failure(LocalizationService.Format("InstallResult.Failed", "Eroare: {0}", ex.Message));
                }
            });
        }

        public async Task<InstallationResult> UninstallAsync()
        {
            return await Task.Run(() =>
            {
                try
                {
                    // This must be captured before the folder is deleted; afterwards the installed
                    // exe is gone and the check could no longer match it.
                    bool wasInstalled = IsInstalled();

                    if (Directory.Exists(AppDataInstallPath))
                    {
                        Directory.Delete(AppDataInstallPath, true);
                    }

                    // When the check said not installed, only the folder is removed; shortcuts,
                    // registry entry and runtime folder are left as they are.
                    if (!wasInstalled)
                        return InstallationResult.SuccessResult();

                    RemoveShortcuts();
                    RemoveRegistryEntry();
                    CleanupInstallerRuntimeArtifacts();
                    return InstallationResult.SuccessResult();
                }
                catch (Exception ex)
                {
                    return InstallationResult.Failure(LocalizationService.Format("InstallResult.Failed", "Eroare: {0}", ex.Message));
                }
            });
        }

        /// <summary>
        /// The script is passed with -EncodedCommand, which takes Base64 of UTF-16LE text
        /// (Encoding.Unicode). This avoids quoting the script on the command line. Paths inside the
        /// script are single-quoted PowerShell literals escaped by QuotePowerShell. WaitForExit
        /// blocks until PowerShell ends, and the ?. handles Process.Start returning null.
        /// </summary>
        private void CreateStartMenuShortcut(string exePath)
        {
            try
            {
                string startMenuFolder = Environment.GetFolderPath(Environment.SpecialFolder.StartMenu);
                string shortcutPath = Path.Combine(startMenuFolder, "Programs", "DorvoZa.lnk");
                
                // Use PowerShell to create shortcut
                string psCommand = $@"
                    $WshShell = New-Object -ComObject WScript.Shell
                    $Shortcut = $WshShell.CreateShortcut('{QuotePowerShell(shortcutPath)}')
                    $Shortcut.TargetPath = '{QuotePowerShell(exePath)}'
                    $Shortcut.WorkingDirectory = '{QuotePowerShell(Path.GetDirectoryName(exePath))}'
                    $Shortcut.Save()
                ";

                System.Diagnostics.Process.Start(new ProcessStartInfo
                {
                    FileName = "powershell",
                    Arguments = $"-EncodedCommand {Convert.ToBase64String(Encoding.Unicode.GetBytes(psCommand))}",
                    CreateNoWindow = true,
                    WindowStyle = ProcessWindowStyle.Hidden
                })?.WaitForExit();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"Error creating shortcut: {ex.Message}");
            }
        }

        /// <summary>
        /// Works the same way as CreateStartMenuShortcut, but writes DorvoZa.lnk on the user's
        /// desktop.
        /// </summary>
        private void CreateDesktopShortcut(string exePath)
        {
            try
            {
                string desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                string shortcutPath = Path.Combine(desktopPath, "DorvoZa.lnk");
                
                string psCommand = $@"
                    $WshShell = New-Object -ComObject WScript.Shell
                    $Shortcut = $WshShell.CreateShortcut('{QuotePowerShell(shortcutPath)}')
                    $Shortcut.TargetPath = '{QuotePowerShell(exePath)}'
                    $Shortcut.WorkingDirectory = '{QuotePowerShell(Path.GetDirectoryName(exePath))}'
                    $Shortcut.Save()
                ";

                System.Diagnostics.Process.Start(new ProcessStartInfo
                {
                    FileName = "powershell",
                    Arguments = $"-EncodedCommand {Convert.ToBase64String(Encoding.Unicode.GetBytes(psCommand))}",
                    CreateNoWindow = true,
                    WindowStyle = ProcessWindowStyle.Hidden
                })?.WaitForExit();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"Error creating desktop shortcut: {ex.Message}");
            }
        }

        /// <summary>
        /// In a PowerShell single-quoted string, a quote is written by doubling it, so a'b becomes
        /// a''b. Null becomes an empty string.
        /// </summary>
        private static string QuotePowerShell(string? value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// Returns false off Windows, when the key can't be created, or when any write throws.
        /// CreateSubKey opens the key if it already exists, so a reinstall overwrites the values.
        /// </summary>
        private static bool RegisterUninstallEntry(string installedExe)
        {
            try
            {
                if (!OperatingSystem.IsWindows())
                {
                    return false;
                }

                var uninstallKey = Registry.CurrentUser.CreateSubKey(UninstallKey);
                if (uninstallKey == null)
                {
                    return false;
                }

                var installDir = Path.GetDirectoryName(installedExe) ?? AppDataInstallPath;
                // The uninstall command runs the installed exe with the install folder and this
                // process's id. For example, with pid 4242: "...\DorvoZa.exe" --uninstall
                // --source "...\DorvoZa" --source-process-id 4242.
                var uninstallCommand =
                    $"\"{installedExe}\" --uninstall --source \"{installDir}\" --source-process-id {Environment.ProcessId}";

                uninstallKey.SetValue("DisplayName", "DorvoZa");
                // The displayed version is read from the copied exe, with "1.0.0" when it has no
                // ProductVersion.
                uninstallKey.SetValue("DisplayVersion", FileVersionInfo.GetVersionInfo(installedExe).ProductVersion ?? "1.0.0");
                uninstallKey.SetValue("Publisher", "DorvoZa Team");
                uninstallKey.SetValue("DisplayIcon", installedExe);
                uninstallKey.SetValue("InstallLocation", installDir);
                uninstallKey.SetValue("ExecutablePath", installedExe);
                uninstallKey.SetValue("UninstallString", uninstallCommand);
                // The quiet variant is the same command with --quiet appended.
                uninstallKey.SetValue("QuietUninstallString", $"{uninstallCommand} --quiet");
                // These DWORD flags of 1 stop Windows from offering Modify and Repair for this
                // entry.
                uninstallKey.SetValue("NoModify", 1, RegistryValueKind.DWord);
                uninstallKey.SetValue("NoRepair", 1, RegistryValueKind.DWord);
                uninstallKey.Close();

                return true;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"Error registering uninstall entry: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Deletes the same two .lnk paths the create methods write. Both deletions share one try,
        /// so an error on the Start Menu link skips the desktop link.
        /// </summary>
        private async void RemoveShortcuts()
        {
            try
            {
                // Remove Start Menu shortcut
                string startMenuFolder = Environment.GetFolderPath(Environment.SpecialFolder.StartMenu);
                string shortcutPath = Path.Combine(startMenuFolder, "Programs", "DorvoZa.lnk");
                if (File.Exists(shortcutPath))
                    File.Delete(shortcutPath);
                
                // Remove Desktop shortcut
                string desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                string desktopShortcut = Path.Combine(desktopPath, "DorvoZa.lnk");
                if (File.Exists(desktopShortcut))
                    File.Delete(desktopShortcut);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"Error removing shortcuts: {ex.Message}");
            }
        }

        private void RemoveRegistryEntry()
        {
            try
            {
                if (OperatingSystem.IsWindows())
                Registry.CurrentUser.DeleteSubKey(UninstallKey, false);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"Error removing registry entry: {ex.Message}");
            }
        }

        /// <summary>
        /// Removes the whole runtime folder recursively. Errors, such as files still in use, are
        /// only logged, so they never fail an install or uninstall.
        /// </summary>
        private static void CleanupInstallerRuntimeArtifacts()
        {
            try
            {
                if (Directory.Exists(InstallerRuntimePath))
                {
                    Directory.Delete(InstallerRuntimePath, true);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"Error cleaning installer runtime artifacts: {ex.Message}");
            }
        }
    }
}
