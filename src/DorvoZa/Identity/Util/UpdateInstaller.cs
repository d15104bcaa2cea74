/*
 * Installs a downloaded update file, choosing the method by its lower-cased extension. A .zip is
 * extracted to a temporary folder and copied over the target directory. A .exe is launched through
 * the shell. Any other file is launched, handed to UpdatePathHelper, or copied straight over the
 * target path. Only the running executable goes to UpdatePathHelper.ReplaceSelfAndRestart, which
 * starts a helper script and then kills this process, so that file is replaced only after the
 * process has exited.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;

namespace DorvoZa.Identity.Util
{
    /// <summary>
    /// 安装引擎：根据文件类型决定安装策略
    /// .zip → 解压覆盖
    /// .exe → 运行安装程序
    /// </summary>
    public class UpdateInstaller
    {
        /// <summary>
        /// 安装下载好的更新文件到指定目标目录
        /// </summary>
        /// <param name="downloadedFilePath">下载文件的绝对路径</param>
        /// <param name="targetAppDirectory">目标应用程序目录（.zip 解压时使用）</param>
        /// <param name="currentAppFilePath">当前运行的可执行文件路径（替换时使用）</param>
        public async Task InstallAsync(
            string downloadedFilePath,
            string targetAppDirectory,
            string currentAppFilePath)
        {
            // Null, empty and missing paths are rejected up front, so every branch below can rely
            // on the file existing.
            if (string.IsNullOrEmpty(downloadedFilePath) || !File.Exists(downloadedFilePath))
                throw new FileNotFoundException("下载的文件不存在", downloadedFilePath);

            // Lower-casing makes the match case-insensitive: "Update.ZIP" gives ".zip". A path
            // with no extension gives an empty string and ends up in the default branch.
            var ext = Path.GetExtension(downloadedFilePath).ToLowerInvariant();

            switch (ext)
            {
                case ".zip":
                    // The current executable path is passed along so the extraction can hold back
                    // the file that matches the running program.
                    await ExtractZipAsync(downloadedFilePath, targetAppDirectory, currentAppFilePath);
                    break;

                case ".exe":
                    // Nothing is copied here; the launched installer is left to do the work, and
                    // the call returns as soon as it has started.
                    RunInstallerExe(downloadedFilePath);
                    break;

                // IsExecutable matches ".exe" or ".dll", and ".exe" is already taken by the case
                // above, so in practice only ".dll" files are started here. Otherwise the target's
                // full path is compared with Environment.ProcessPath to tell whether it is the
                // running program.
                default:
                    // 对于其他格式，降级为复制或尝试执行
                    if (IsExecutable(downloadedFilePath))
                    {
                        RunInstallerExe(downloadedFilePath);
                    }
                    else if (string.Equals(Path.GetFullPath(currentAppFilePath), Environment.ProcessPath, StringComparison.OrdinalIgnoreCase))
                    {
                        // 正在运行的可执行文件由Helper脚本在退出后替换
                        await UpdatePathHelper.ReplaceSelfAndRestart(downloadedFilePath, currentAppFilePath);
                    }
                    else
                    {
                        // A target that is not the running process is not locked by it, so it can
                        // be overwritten in place.
                        File.Copy(downloadedFilePath, currentAppFilePath, overwrite: true);
                    }
                    break;
            }
        }

        /// <summary>
        /// 解压 .zip 压缩包到目标目录，并覆盖旧文件
        /// </summary>
        private async Task ExtractZipAsync(string zipPath, string targetDir, string currentAppFilePath)
        {
            // A GUID-named folder keeps repeated or concurrent extractions from colliding.
            var tempExtractDir = Path.Combine(Path.GetTempPath(), $"DorvoZa_Extract_{Guid.NewGuid():N}");
            Directory.CreateDirectory(tempExtractDir);

            try
            {
                // 使用标准 .NET 解压（跨平台支持）
                ZipFile.ExtractToDirectory(zipPath, tempExtractDir, overwriteFiles: true);

                // 获取当前运行文件名（用于判断哪些文件应该被替换）
                var currentExeName = Path.GetFileName(currentAppFilePath);
                var currentExeExt = Path.GetExtension(currentExeName);
                string? selfUpdateFile = null;

                // 遍历解压后的文件，复制到目标目录
                foreach (var file in Directory.GetFiles(tempExtractDir, "*", SearchOption.AllDirectories))
                {
                    // The archive's folder layout is rebuilt under targetDir: temp\lib\a.dll
                    // becomes targetDir\lib\a.dll.
                    var relativePath = Path.GetRelativePath(tempExtractDir, file);
                    var destFile = Path.Combine(targetDir, relativePath);
                    var destDir = Path.GetDirectoryName(destFile);

                    if (!Directory.Exists(destDir))
                        Directory.CreateDirectory(destDir!);

                    // 如果是当前运行的可执行文件，留到最后由Helper脚本替换
                    var destFileName = Path.GetFileName(destFile);
                    // The match uses the file name only, ignoring case, so a same-named file in
                    // any subfolder counts. If several match, the last one enumerated is kept.
                    if (destFileName.Equals(currentExeName, StringComparison.OrdinalIgnoreCase) &&
                        Path.GetExtension(destFile).Equals(currentExeExt, StringComparison.OrdinalIgnoreCase))
                    {
                        selfUpdateFile = file;
                        continue;
                    }

                    File.Copy(file, destFile, overwrite: true);
                }

                // ReplaceSelfAndRestart kills the process, so the finally block never gets to
                // delete the extracted file that the script still has to copy.
                if (selfUpdateFile != null)
                {
                    // 使用Helper脚本安全替换自身
                    await UpdatePathHelper.ReplaceSelfAndRestart(selfUpdateFile, currentAppFilePath);
                    return; // Helper会退出当前进程
                }
            }
            finally
            {
                // 清理临时解压目录
                try { Directory.Delete(tempExtractDir, true); } catch { /* 忽略清理失败 */ }
            }
        }
        /// <summary>
        /// 运行 .exe 安装程序
        /// </summary>
        private void RunInstallerExe(string exePath)
        {
            // With UseShellExecute true, the operating system decides how to open the file, and
            // the method does not wait for it to finish.
            var psi = new ProcessStartInfo
            {
                FileName = exePath,
                UseShellExecute = true,  // 必须为 true，让系统以正确权限执行安装程序
            };

            // 使用默认模式，让用户正常安装
            Process.Start(psi);
        }

        /// <summary>
        /// 判断文件是否看起来是可执行文件（基于扩展名）
        /// </summary>
        private static bool IsExecutable(string filePath)
        {
            var ext = Path.GetExtension(filePath).ToLowerInvariant();
            return ext is ".exe" or ".dll";
        }
    }
}
