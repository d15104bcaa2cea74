/*
 * Writes a helper script to the temp folder: a .bat on Windows and a bash script elsewhere. The
 * script waits until the current process ID is gone, copies the update file over the executable,
 * restarts it, and deletes both the update file and itself. GenerateReplaceScriptAsync only writes
 * the script and returns its path. ReplaceSelfAndRestart builds an equivalent script, starts it,
 * and then kills the current process, which is the event the script's wait loop is waiting for.
 * Paths are inserted through EscapeBatch, which doubles %, and QuoteBash, which single-quotes the
 * value and turns each inner ' into '\''. This keeps paths intact inside the script syntax.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace DorvoZa.Identity.Util
{
    /// <summary>
    /// 更新路径管理助手
    /// 
    /// 用于解压更新包时，避免直接替换正在运行的主执行文件。
    /// 工作原理：将更新文件解压到临时路径，通过一个脚本
    /// 等主程序退出后执行文件替换并重启。
    /// </summary>
    public class UpdatePathHelper
    {
        /// <summary>
        /// 生成一个替换脚本（.bat/.sh），该脚本负责：
        /// 1. 等待当前主进程退出
        /// 2. 将新文件拷贝到目标路径
        /// 3. 重新启动主程序
        /// 4. 删除临时文件和脚本本身
        /// 
        /// 返回脚本文件路径
        /// </summary>
        public static async Task<string> GenerateReplaceScriptAsync(
            string updateFilePath,
            string currentExecutablePath)
        {
            // The platform decides both the file extension and the script language written below.
            var isWindows = RuntimeInformation.IsOSPlatform(OSPlatform.Windows);
            var scriptName = isWindows
                ? $"bb_update_helper_{Guid.NewGuid():N}.bat"
                : $"bb_update_helper_{Guid.NewGuid():N}.sh";
            var scriptPath = Path.Combine(Path.GetTempPath(), scriptName);

            // The process ID is embedded as a literal in the script, which polls until no process
            // with that ID exists.
            var currentPid = Process.GetCurrentProcess().Id;
            var currentExe = Path.GetFileName(currentExecutablePath);
            var currentDir = Path.GetDirectoryName(currentExecutablePath);

            string scriptContent;

            if (isWindows)
            {
                // Each loop pass pings localhost with two echo requests, about one second. After
                // 30 passes the script jumps to cleanup, which skips the copy and restart but
                // still deletes the update file. If the first copy fails, the target is deleted
                // and the copy is tried once more. chcp 65001 switches the console to UTF-8 so the
                // Chinese echo text displays correctly.
                scriptContent = $@"@echo off
chcp 65001 >nul
echo DorvoZa 更新助手

REM 等待主程序退出（最多30秒）
set WAIT_COUNT=0
:WAIT
tasklist /FI ""PID eq {currentPid}"" 2>nul | find /i ""{currentPid}"" >nul
if not errorlevel 1 (
    set /a WAIT_COUNT+=1
    if %WAIT_COUNT% geq 30 goto :cleanup
    ping 127.0.0.1 -n 2 >nul
    goto :WAIT
)

REM 确保当前进程真的退出了
ping 127.0.0.1 -n 2 >nul

REM 执行替换
copy /Y ""{EscapeBatch(updateFilePath)}"" ""{EscapeBatch(currentDir)}\{EscapeBatch(currentExe)}"" >nul 2>nul
if errorlevel 1 (
    echo 替换失败，正在尝试使用强制替换...
    del /F /Q ""{EscapeBatch(currentDir)}\{EscapeBatch(currentExe)}"" >nul 2>nul
    copy /Y ""{EscapeBatch(updateFilePath)}"" ""{EscapeBatch(currentDir)}\{EscapeBatch(currentExe)}"" >nul 2>nul
)

REM 启动新版本
if exist ""{EscapeBatch(currentDir)}\{EscapeBatch(currentExe)}"" (
    start """" ""{EscapeBatch(currentDir)}\{EscapeBatch(currentExe)}""
)

REM 清理
:cleanup
del /F /Q ""{EscapeBatch(updateFilePath)}"" >nul 2>nul
del /F /Q ""{EscapeBatch(scriptPath)}"" >nul 2>nul
exit
";
            }
            else
            {
                // Unlike the batch version, this loop polls every 0.5 s with no upper limit, then
                // waits one more second. It copies to the full currentExecutablePath rather than
                // joining a directory and a file name.
                scriptContent = $@"#!/bin/bash
# DorvoZa 更新助手

# 等待主程序退出
while ps -p {currentPid} > /dev/null 2>&1; do
    sleep 0.5
done

# 等待进程完全结束
sleep 1

# 执行替换
cp -f {QuoteBash(updateFilePath)} {QuoteBash(currentExecutablePath)}
chmod +x {QuoteBash(currentExecutablePath)}

# 启动新版本
if [ -f {QuoteBash(currentExecutablePath)} ]; then
    nohup {QuoteBash(currentExecutablePath)} > /dev/null 2>&1 &
fi

# 清理
rm -f {QuoteBash(updateFilePath)}
rm -f {QuoteBash(scriptPath)}
";
            }

            // File.WriteAllTextAsync writes UTF-8 without a byte order mark, which matches the
            // chcp 65001 line in the batch script.
            await File.WriteAllTextAsync(scriptPath, scriptContent);

            // chmod is waited on so the returned script is already executable. Windows needs no
            // such step.
            if (!isWindows)
            {
                // macOS/Linux 需要赋予执行权限
                Process.Start(new ProcessStartInfo
                {
                    FileName = "chmod",
                    ArgumentList = { "+x", scriptPath },
                    UseShellExecute = false,
                    CreateNoWindow = true
                })?.WaitForExit();
            }

            return scriptPath;
        }

        /// <summary>
        /// 执行更新替换助手脚本，替换当前可执行文件并重启应用
        /// </summary>
        public static async Task ReplaceSelfAndRestart(string updateExePath, string currentExePath)
        {
            // The Windows branch matches the batch script above, with English messages. The Unix
            // branch differs only in how it builds the target path.
            var isWindows = RuntimeInformation.IsOSPlatform(OSPlatform.Windows);

            if (isWindows)
            {
                // Windows: 使用.bat脚本
                var scriptName = $"bb_update_helper_{Guid.NewGuid():N}.bat";
                var scriptPath = Path.Combine(Path.GetTempPath(), scriptName);
                var currentDir = Path.GetDirectoryName(currentExePath);
                var currentExe = Path.GetFileName(currentExePath);
                var currentPid = Process.GetCurrentProcess().Id;

                var scriptContent = $@"@echo off
chcp 65001 >nul
echo DorvoZa Updater Helper

REM Wait for main process to exit (max 30 seconds)
set WAIT_COUNT=0
:WAIT
tasklist /FI ""PID eq {currentPid}"" 2>nul | find /i ""{currentPid}"" >nul
if not errorlevel 1 (
    set /a WAIT_COUNT+=1
    if %WAIT_COUNT% geq 30 goto :cleanup
    ping 127.0.0.1 -n 2 >nul
    goto :WAIT
)
ping 127.0.0.1 -n 2 >nul

REM Perform replacement
copy /Y ""{EscapeBatch(updateExePath)}"" ""{EscapeBatch(currentDir)}\{EscapeBatch(currentExe)}"" >nul 2>nul
if errorlevel 1 (
    echo Replacement failed, retrying...
    del /F /Q ""{EscapeBatch(currentDir)}\{EscapeBatch(currentExe)}"" >nul 2>nul
    copy /Y ""{EscapeBatch(updateExePath)}"" ""{EscapeBatch(currentDir)}\{EscapeBatch(currentExe)}"" >nul 2>nul
)

REM Start new version
if exist ""{EscapeBatch(currentDir)}\{EscapeBatch(currentExe)}"" (
    start """" ""{EscapeBatch(currentDir)}\{EscapeBatch(currentExe)}""
)

REM Cleanup
:cleanup
del /F /Q ""{EscapeBatch(updateExePath)}"" >nul 2>nul
del /F /Q ""{EscapeBatch(scriptPath)}"" >nul 2>nul
exit
";
                // The script must exist on disk before it is started below.
                await File.WriteAllTextAsync(scriptPath, scriptContent);

                // 启动脚本
                Process.Start(new ProcessStartInfo
                {
                    FileName = scriptPath,
                    UseShellExecute = false,
                    CreateNoWindow = true
                });
            }
            else
            {
                // macOS/Linux: 使用shell脚本
                var scriptName = $"bb_update_helper_{Guid.NewGuid():N}.sh";
                var scriptPath = Path.Combine(Path.GetTempPath(), scriptName);
                var currentDir = Path.GetDirectoryName(currentExePath);
                var currentExe = Path.GetFileName(currentExePath);
                var currentPid = Process.GetCurrentProcess().Id;
                // The directory and file name are joined with '/': "/opt/app" and "app" give
                // "/opt/app/app". A bare file name has an empty directory, so the path becomes
                // "/app".
                var targetPath = $"{currentDir}/{currentExe}";

                var scriptContent = $@"#!/bin/bash
# DorvoZa Updater Helper

# Wait for main process to exit
while ps -p {currentPid} > /dev/null 2>&1; do
    sleep 0.5
done
sleep 1

# Perform replacement
cp -f {QuoteBash(updateExePath)} {QuoteBash(targetPath)}
chmod +x {QuoteBash(targetPath)}

# Start new version
if [ -f {QuoteBash(targetPath)} ]; then
    nohup {QuoteBash(targetPath)} > /dev/null 2>&1 &
fi

# Cleanup
rm -f {QuoteBash(updateExePath)}
rm -f {QuoteBash(scriptPath)}
";
                await File.WriteAllTextAsync(scriptPath, scriptContent);

                // chmod finishes before bash is started. Bash is called by its full path with the
                // script as an argument, so the script runs even if the permission change failed.
                Process.Start(new ProcessStartInfo
                {
                    FileName = "chmod",
                    ArgumentList = { "+x", scriptPath },
                    UseShellExecute = false,
                    CreateNoWindow = true
                })?.WaitForExit();

                // The script is started without being awaited. The kill that follows ends this
                // process, so the script's wait loop can stop and the replacement can run.
                Process.Start(new ProcessStartInfo
                {
                    FileName = "/bin/bash",
                    ArgumentList = { scriptPath },
                    UseShellExecute = false,
                    CreateNoWindow = true
                });
            }

            // 退出当前进程
            Process.GetCurrentProcess().Kill();
        }

        /// <summary>
        /// 转义批处理脚本中的百分号，防止变量展开
        /// </summary>
        private static string? EscapeBatch(string? value) => value?.Replace("%", "%%");

        /// <summary>
        /// 以单引号包裹 shell 参数，防止命令注入
        /// </summary>
        private static string QuoteBash(string? value) => "'" + (value ?? string.Empty).Replace("'", "'\\''") + "'";
    }
}
