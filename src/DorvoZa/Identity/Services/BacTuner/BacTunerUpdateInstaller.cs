/*
 * Writes update.cmd into the application directory and starts it through a hidden cmd.exe. The
 * script waits two seconds, backs up the app directory into its "old" subfolder, copies the staged
 * new version over it and starts DorvoZa.Identity.exe. CreateUpdateScript must run before
 * WriteAndLaunchScript, which only passes the directory arguments to an existing script.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace DorvoZa.Identity.Services.BacTuner
{
    public static class BacTunerUpdateInstaller
    {
        public static (bool success, Exception? error) CreateUpdateScript(
            string newVersionPath,
            string installPath,
            string mutexName)
        {
            return CreateUpdateScriptInternal(newVersionPath, installPath, mutexName);
        }

        public static void WriteAndLaunchScript(string updateScriptPath)
        {
            var appDir = Path.GetDirectoryName(updateScriptPath)!;
            // The backup folder lives inside the app directory. The script excludes it from its
            // own backup copy.
            var oldDir = Path.Combine(appDir, "old");
            if (!Directory.Exists(oldDir))
                Directory.CreateDirectory(oldDir);

            // The script receives the app directory as %1 and the backup directory as %2.
            var psi = new ProcessStartInfo
            {
                FileName = "cmd.exe",
                Arguments = $"/c \"{updateScriptPath}\" \"{appDir}\" \"{oldDir}\"",
                UseShellExecute = false,
                CreateNoWindow = true
            };

            // The process is started and not awaited, so the caller carries on while the script
            // waits and copies.
            Process.Start(psi);
        }

        private static (bool success, Exception? error) CreateUpdateScriptInternal(
            string newVersionPath,
            string installPath,
            string mutexName)
        {
            try
            {
                // This path must match the one WriteAndLaunchScript is given. The caller builds it
                // the same way.
                var scriptPath = Path.Combine(
                    Path.GetDirectoryName(installPath) ?? AppContext.BaseDirectory,
                    "update.cmd");

                var sb = new StringBuilder();
                sb.AppendLine("@echo off");
                sb.AppendLine("setlocal ENABLEEXTENSIONS");
                sb.AppendLine();

                // Параметры: appDir и oldDir
                sb.AppendLine("set APP_DIR=%~1");
                sb.AppendLine("set OLD_DIR=%~2");
                sb.AppendLine();

                // Ждем завершения основного процесса
                sb.AppendLine("rem Wait for main process to exit");
                // There is no check that the main process has exited, only a fixed two-second
                // pause.
                sb.AppendLine("timeout /t 2 /nobreak > nul");
                sb.AppendLine();

                // Backup current version
                sb.AppendLine("rem Create backup of current version");
                // Backup uses /E for subfolders, excludes the old folder to avoid copying it into
                // itself, uses no retries, and suppresses all logging.
                sb.AppendLine("robocopy \"%APP_DIR%\" \"%OLD_DIR%\" /E /XD \"%OLD_DIR%\" /R:0 /W:0 /NFL /NDL /NJH /NJS > nul");
                sb.AppendLine();

                // Copy new version
                sb.AppendLine("rem Deploy new version");
                // The staged folder path is written into the script literally, unlike the
                // directories passed as arguments. The /C switch keeps copying past individual
                // file errors.
                sb.AppendLine($"xcopy \"{newVersionPath}\\*\" \"%APP_DIR%\" /E /H /C /Q /Y");
                sb.AppendLine();

                // Restart application
                sb.AppendLine("rem Restart application");
                // The restart target is a fixed exe name inside APP_DIR.
                sb.AppendLine($"start \"\" \"%APP_DIR%\\DorvoZa.Identity.exe\"");
                sb.AppendLine();

                sb.AppendLine("exit /b 0");

                File.WriteAllText(scriptPath, sb.ToString());
                return (true, null);
            }
            catch (Exception ex)
            {
                // Failures, for example a write error on update.cmd, are returned rather than
                // thrown.
                return (false, ex);
            }
        }
    }
}
