// Stands in for the NetSparkleUpdater library (not served on NuGet): the step that turns a downloaded update
// package into the batch file that copies it over the app once the app has quit. Written from the calls of the
// BBRDummy upgrade package handler (src/BBRDummy/UpgradePackage).
using System.IO;
using System.Text;
using NetSparkleUpdater.Configurations;
using NetSparkleUpdater.Interfaces;

namespace NetSparkleUpdater
{
    /// <summary>The installed app or the release being installed, as the upgrade batch sees it.</summary>
    public class SparkleUpdateInfo
    {
    }
}

namespace NetSparkleUpdater.Configurations
{
    /// <summary>The updater's settings for the upgrade batch.</summary>
    public class SparkleConfiguration
    {
    }
}

namespace NetSparkleUpdater.UpdateValidators
{
    public static class UpdateInstaller
    {
        /// <summary>
        /// Writes a batch file (cmd) that unpacks <paramref name="package"/> (a zip) and copies
        /// <paramref name="filesToCopy"/> (every file when none is named) into the app's folder, and returns its
        /// path. Returns null when there is no package, or when <paramref name="extraValidator"/> rejects it.
        /// </summary>
        public static async Task<string?> CreateUpdateBatch(
            AppCastItem? latestVersion,
            SparkleUpdateInfo currentVersion,
            SparkleUpdateInfo? itemBeingUpdated,
            string? package,
            string?[] filesToCopy,
            SparkleConfiguration config,
            IUpdateValidator? extraValidator)
        {
            if (string.IsNullOrEmpty(package) || !File.Exists(package))
                return null;
            if (extraValidator != null && !extraValidator.IsValid(latestVersion, package))
                return null;

            var appDir = AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            var unpackDir = Path.Combine(Path.GetTempPath(), $"upgrade_{Guid.NewGuid():N}");
            var sb = new StringBuilder();
            sb.AppendLine("@echo off");
            sb.AppendLine($"rem Upgrade to {latestVersion?.Version ?? "(unknown version)"}");
            sb.AppendLine("timeout /t 2 /nobreak > nul");
            sb.AppendLine($"powershell -NoProfile -Command \"Expand-Archive -LiteralPath '{package}' -DestinationPath '{unpackDir}' -Force\"");
            var files = filesToCopy.Where(file => !string.IsNullOrWhiteSpace(file)).ToList();
            if (files.Count == 0)
                sb.AppendLine($"xcopy \"{unpackDir}\\*\" \"{appDir}\" /E /H /C /I /Y /Q");
            foreach (var file in files)
                sb.AppendLine($"copy /Y \"{unpackDir}\\{file}\" \"{appDir}\\{file}\"");
            sb.AppendLine($"rmdir /S /Q \"{unpackDir}\"");
            sb.AppendLine("exit /b 0");

            var batch = Path.Combine(Path.GetTempPath(), $"upgrade_{Guid.NewGuid():N}.cmd");
            await File.WriteAllTextAsync(batch, sb.ToString());
            return batch;
        }
    }
}
