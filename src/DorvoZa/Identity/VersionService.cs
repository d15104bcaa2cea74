/*
 * Checks for, downloads and installs application updates through a NetSparkle SparkleUpdater that
 * is built on first use. The updater's feed URL comes from AuthService, and its feed reader is
 * given the current canonical tag. CheckForUpdatesAsync and DownloadAndUpdateAsync both get the
 * updater from GetSparkleUpdater and each runs its own quiet check. The first turns the result
 * into an UpdateSummary. The second opens a download-and-install window and reports whether the
 * installer started. FetchUpdateUrls asks AuthService for version data and caches successful
 * answers, and ShouldCheckForUpdatesAsync throttles periodic checks with a cached timestamp. A
 * private chain extracts a zip, backs up the base folder, copies new files over it, rolls back on
 * failure and reports success, with all copying done by the recursive CopyDirectory.
 */
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.IO.Compression;
using DorvoZa.Configuration;
using Microsoft.Extensions.Logging;
using NetSparkleUpdater;
using NetSparkleUpdater.AppCastHandlers;
using NetSparkleUpdater.Enums;
using NetSparkleUpdater.Events;
using NetSparkleUpdater.Interfaces;
using NetSparkleUpdater.SignatureVerifiers;

namespace DorvoZa.Identity
{
    /// <summary>
    /// Identity Gateway 客户端版本管理服务实现
    /// </summary>
    public class VersionService : IVersionService, IDisposable
    {
        /// <summary>
        /// Stays null until GetSparkleUpdater completes a build. CheckForUpdatesAsync and
        /// DownloadAndUpdateAsync share it, and Dispose sets it back to null, so a later call
        /// builds a fresh one.
        /// </summary>
        private SparkleUpdater? _sparkleUpdater;
        /// <summary>
        /// Supplies the appcast URL, the version-check request and the post-install report, so
        /// every server call in this class goes through it.
        /// </summary>
        private readonly AuthService _authService;

        public VersionService(AuthService authService)
        {
            _authService = authService;
        }

        /// <summary>
        /// 获取SparkleUpdater实例
        /// </summary>
        private SparkleUpdater? GetSparkleUpdater()
        {
            // Builds the updater only when the field is empty. An empty URL or an exception
            // returns null without setting the field, so each later call tries the whole build
            // again instead of caching the failure.
            if (_sparkleUpdater == null)
            {
                try
                {
                    // 从Identity Gateway获取更新配置
                    var appCastUrl = _authService.GetUpdateAppCastUrl();
                    // The tag is read before the URL test so it can be handed to the conditional
                    // feed handler, which is installed below as UpdateFeedReader.
                    var canonicalTag = GetCurrentCanonicalTag();

                    // IsNullOrEmpty treats both a null and an empty URL as "no feed", which ends
                    // in the else branch returning null.
                    if (!string.IsNullOrEmpty(appCastUrl))
                    {
                        LogHelper.Info($"Using appcast URL: {appCastUrl}");

                        // 创建条件AppCastHandler
                        var handler = new NsConditionalAppcastHandler(appCastUrl, canonicalTag);

                        // 初始化更新签名验证器
                        Ed25519Checker signatureVerifier = new Ed25519Checker(SecurityMode.Strict);

                        // 创建SparkleUpdater实例
                        _sparkleUpdater = new SparkleUpdater(appCastUrl, signatureVerifier)
                        {
                            UseNotificationToast = false,   // 使用DarkMode中自己的更新触发界面，不使用NetSparkle的Toast更新界面
                            ScheduleCheckEnabled = false,   // 禁用定时检查，都使用手动触发更新检查检查
                            RelaunchAfterUpdate = false,    // 禁止升级后自动启动应用程序，在安装更新后会重新启动应用
                            QuitAfterUpdateInstall = false, // 禁止升级后自动退出应用程序，可实现强制用户升级等功能，提供Exit Application按钮业退出或升级
                            ShowsUIOnMainThread = false,    // 更新UI和进度不在主界面执行
                            CheckServerFileName = true,     // 自动验证服务器文件名
                            DownloadTarget = AppPaths.DownloadPath, // 更新下载文件保存目录，要求可写入目录，不能是安装目录，安装可能会失败
                            ApplicationExe = AppPaths.ExePath,      // 应用程序入口EXE
                        };

                        // 配置升级函数，使用7Z解压并运行下载的setup.exe
                        _sparkleUpdater.UpdateFeedReader = handler;
                        // The restart target is setup.exe inside DownloadPath, the same folder
                        // that is set as DownloadTarget above, so the installer is looked for
                        // among the downloaded files.
                        _sparkleUpdater.RestartExecutablePath = Path.Combine(AppPaths.DownloadPath, "setup.exe");
                        _sparkleUpdater.RestartExecutableName = "setup.exe";
                        // The trailing backslash is trimmed because, under Windows command-line
                        // parsing, a backslash right before the closing quote escapes that quote.
                        // For example, a HomePath of C:\Apps\Tool\ becomes /DIR="C:\Apps\Tool"
                        // rather than /DIR="C:\Apps\Tool\".
                        _sparkleUpdater.CustomInstallerArguments = $"/SILENT /DIR=\"{AppPaths.HomePath.TrimEnd('\\')}\"";

                        LogHelper.Info($"Restart executable: {AppPaths.DownloadPath}, Restart arguments: {_sparkleUpdater.CustomInstallerArguments}");
                        LogHelper.Info("SparkleUpdater initialized successfully");
                    }
                    else
                    {
                        LogHelper.Warning("No appcast URL available, cannot initialize SparkleUpdater");
                        return null;
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Error("Failed to initialize SparkleUpdater", ex);
                    return null;
                }
            }

            return _sparkleUpdater;
        }

        /// <summary>
        /// 获取当前版本的上架分支类型（用于更新适用性检查）
        /// </summary>
        private string GetCurrentCanonicalTag()
        {
            // Any exception while reading the tag falls back to "latest". A value that reads
            // without throwing is returned unchanged, even if it is empty.
            try
            {
                // 从AppVersionInfo获取当前版本的canonical_tag
                var versionInfo = AppVersionInfo.Current.CanonicalTag;
                LogHelper.Info($"Current version canonical_tag: {versionInfo}");
                return versionInfo;
            }
            catch (Exception ex)
            {
                LogHelper.Warning($"Failed to get canonical_tag, using default 'latest': {ex.Message}");
                return "latest";
            }
        }

        /// <summary>
        /// 检查应用程序更新（使用NetSparkle实现）
        /// </summary>
        public async Task<(bool, UpdateSummary)> CheckForUpdatesAsync()
        {
            // The first tuple item is true whenever the check finishes without an exception, even
            // when no update exists. It is false only when the updater is unavailable or something
            // throws, and in those cases Success is 0.
            try
            {
                LogHelper.Info("Checking for updates using NetSparkle...");

                var sparkleUpdater = GetSparkleUpdater();
                if (sparkleUpdater == null)
                {
                    LogHelper.Warning("SparkleUpdater not available");
                    return (false, new UpdateSummary
                    {
                        Success = 0,
                        Message = "Update service not available",
                        CheckTime = DateTime.UtcNow
                    });
                }

                LogHelper.Info($"Current App: ReleaseVersion = {AppVersionInfo.Current.VersionString}, canonical_tag = {AppVersionInfo.Current.CanonicalTag}");

                // 检查是否有可用更新
                var updateInfo = await sparkleUpdater.CheckForUpdatesQuietly();

                var summary = new UpdateSummary
                {
                    CheckTime = DateTime.UtcNow
                };

                // 检查是否有可用更新
                LogHelper.Info($"Update check result type: {updateInfo.Status}, Found: {updateInfo.Updates?.Count ?? 0}");

                // 检查是否有有效的更新
                if (updateInfo.Status == UpdateStatus.UpdateAvailable)
                {
                    // A status of UpdateAvailable is not taken on its own. The checker from the
                    // updater's UI factory decides again, using the updater's
                    // ReinstallCurrentVersion setting, and only its answer sets UpdateAvailable.
                    var updateChecker = sparkleUpdater.UIFactory.CreateUpdateChecker();
                    var isUpdateAvailible = await updateChecker.IsUpdateAvailable(
                        summary.Success == 1,
                        updateInfo.Status,
                        null,
                        sparkleUpdater.ReinstallCurrentVersion);
                    LogHelper.Info($"Update check result: IsUpdateAvailible = {isUpdateAvailible}");

                    if (isUpdateAvailible)
                    {
                        summary.Success = 1;
                        summary.UpdateAvailable = true;
                        // Updates?.Count(...) is an int?, and the lifted > yields false when it is
                        // null. So a null list counts as not mandatory, and one critical entry
                        // among three counts as mandatory.
                        summary.HasMandatoryUpdate = updateInfo.Updates?.Count(u => u.CriticalUpdate) > 0;
                        summary.Message = $"Update available";
                        summary.UcAppMetadataDict = new ConcurrentDictionary<string, string>();

                        if (updateInfo.Updates != null && updateInfo.Updates.Count > 0)
                        {
                            // The first entry in the list is used as the offered update. Its
                            // version, size, publication date and metadata fill the summary.
                            var latestUpdate = updateInfo.Updates.First();
                            summary.UpdateVersion = latestUpdate.Version;
                            // The non-greedy pattern strips each HTML tag on its own, for example
                            // "<p>Fix <b>x</b></p>" becomes "Fix x". Entities such as &amp; are
                            // left as they are.
                            summary.UpdateDescription = System.Text.RegularExpressions.Regex.Replace(latestUpdate.Description ?? String.Empty, "<.*?>", String.Empty);
                            summary.DownloadSize = latestUpdate.DownloadSize;
                            summary.ReleaseDate = latestUpdate.PublicationDate;

                            // The metadata dictionary stays as the empty one created above unless
                            // the update carries its own.
                            if (latestUpdate.JsonMetadataDict != null)
                                summary.UcAppMetadataDict = latestUpdate.JsonMetadataDict;
                        }
                        else
                        {
                            // 如果没有详细更新信息，提供默认值
                            summary.UpdateVersion = "latest";
                            summary.UpdateDescription = "New version available";
                            summary.ReleaseDate = DateTime.Now;
                        }

                        LogHelper.Info($"Update available: {summary.UpdateVersion}, Mandatory: {summary.HasMandatoryUpdate}");
                    }
                    else
                    {
                        // The feed said an update was available but the checker declined it. This
                        // is still a successful check, and the rest of this branch only logs
                        // details and copies metadata.
                        summary.Success = 1;
                        summary.UpdateAvailable = false;
                        summary.Message = $"No update available";
                        LogHelper.Info($"No update available for this version, Detail: {updateInfo.LatestVersion.Version}, ");
                        LogHelper.Info($"Detail: {updateInfo.LatestVersion.AppVersionInstalled}, {updateInfo.LatestVersion.AppVersionLong}, " +
                            $"{updateInfo.LatestVersion.Status}, {updateInfo.LatestVersion.ArgumentsInstalled}, {updateInfo.LatestVersion.AppNewVersionAvailable}");
                        LogHelper.Info($"Current version : {updateInfo.LatestVersion.IsDowngrade}, " +
                            $"{updateInfo.LatestVersion.AppIsUnInstalling}, {updateInfo.LatestVersion.AppVersion}, {updateInfo.LatestVersion.AppVersionShort}");

                        if (updateInfo.LatestVersion.ChannelDetails.Count > 0)
                            foreach (var item in updateInfo.LatestVersion.ChannelDetails)
                            {
                                LogHelper.Info("Info: " + item.Key + " = " + item.Value);
                                // The canonical_tag channel entry is copied into the metadata
                                // dictionary with TryAdd, so an existing canonical_tag key is kept
                                // and not overwritten.
                                if (updateInfo.LatestVersion?.JsonMetadataDict != null && item.Key == "canonical_tag")
                                {
                                    updateInfo.LatestVersion?.JsonMetadataDict.TryAdd("canonical_tag", item.Value);
                                    LogHelper.Info($"VersionInfo: {item.Key} = {item.Value}");
                                }
                            }
                        if (updateInfo.LatestVersion?.JsonMetadataDict != null)
                        {
                            foreach (var item in updateInfo.LatestVersion.JsonMetadataDict)
                            {
                                LogHelper.Info($"Metadata: {item.Key} = {item.Value}");
                            }
                            // The caller gets the latest version's metadata, including any
                            // canonical_tag added above, even though no update is offered.
                            summary.UcAppMetadataDict = updateInfo.LatestVersion.JsonMetadataDict;
                        }
                    }
                }
                else
                {
                    // Any status other than UpdateAvailable is reported as a successful check with
                    // no update.
                    summary.Success = 1;
                    summary.UpdateAvailable = false;
                    summary.Message = $"No update available";
                }

                return (true, summary);
            }
            catch (Exception ex)
            {
                LogHelper.Error("Failed to check for updates", ex);
                return (false, new UpdateSummary
                {
                    Success = 0,
                    Message = $"Update check failed: {ex.Message}",
                    CheckTime = DateTime.UtcNow
                });
            }
        }
        
        /// <summary>
        /// 检查应用程序更新
        /// </summary>
        public async Task<VersionCheckResult> FetchUpdateUrls()
        {
            // The key ties the cached result to both app name and version. For example, name App
            // at version 1.2.0 gives version_App_1.2.0, so after an upgrade the old entry is no
            // longer found.
            var cacheKey = $"version_{AppConfig.Application.Name}_{AppVersionInfo.Current.VersionString}";

            // 检查缓存
            var cacheData = await CacheHelper.GetAsync<VersionCheckResult>(cacheKey);
            // A cache hit needs both the success flag and a non-null payload; otherwise the
            // gateway is queried again.
            if (cacheData.success && cacheData.data != null)
            {
                LogHelper.Info("Returning cached version update result");
                return cacheData.data;
            }

            // 如果没有缓存则向Identity Gateway请求
            var request = new VersionUpdateRequest
            {
                AppName = AppConfig.Application.Name,
                CurrentVersion = AppVersionInfo.Current.VersionString,
                Platform = Environment.OSVersion.Platform.ToString(),
                Architecture = Environment.Is64BitOperatingSystem ? "x64" : "x86"
            };

            // Platform is the PlatformID name, for example Win32NT on Windows. Architecture
            // follows the operating system's bitness, not the process's. This method has no catch,
            // so exceptions from the cache or the gateway reach the caller.
            var response = await _authService.CheckVersionUpdateAsync(
                request.AppName,
                request.CurrentVersion,
                request.Platform,
                request.Architecture);
            // A null response becomes a failed result with a fixed message, and nothing is cached.
            if (response == null)
            {
                return new VersionCheckResult(false, "Server error or communication failure.");
            }
            // Only successful responses are cached, for 30 minutes. A failed response is returned
            // as it is, and the next call asks the gateway again.
            if (response.Success)
            {
                // 缓存结果30分钟
                await CacheHelper.SetAsync(cacheKey, response, TimeSpan.FromMinutes(30));
            }

            return response;
        }

        /// <summary>
        /// 下载并更新应用程序（使用NetSparkle实现百分比进度条）
        /// </summary>
        public async Task<bool> DownloadAndUpdateAsync()
        {
            try
            {
                LogHelper.Info("Starting update download and installation using NetSparkle...");

                var sparkleUpdater = GetSparkleUpdater();
                if (sparkleUpdater == null)
                {
                    LogHelper.Error("SparkleUpdater not available for download");
                    return false;
                }

                // 检查是否有可用更新
                var updateInfo = await sparkleUpdater.CheckForUpdatesQuietly();
                // A fresh quiet check runs here, separate from any earlier CheckForUpdatesAsync
                // call, so the window is given the current feed entries. Any status other than
                // UpdateAvailable returns false before a window opens.
                if (updateInfo.Status != UpdateStatus.UpdateAvailable)
                {
                    LogHelper.Info("No update available to download");
                    return false;
                }

                // The download-and-install window is built from this check's update list and
                // handed to CustomInitiateUpdate, whose returned status decides the result below.
                LogHelper.Info("Manually invoking update progress window...");
                // 按下更新按钮的时候，手动调用更新进度窗口
                var status = await sparkleUpdater.CustomInitiateUpdate(sparkleUpdater.GetDownloadAndInstallWindow(updateInfo.Updates));
                LogHelper.Info($"Update process result: {status}");

                // Only InstallerStarted from CustomInitiateUpdate yields true; every other status,
                // including a failed download or an unmet OS requirement, returns false to the
                // caller.
                return status == UpdateAvailabilityResult.InstallerStarted;
            }
            catch (Exception ex)
            {
                LogHelper.Error("Failed to download and install update", ex);
                return false;
            }
        }

        /// <summary>
        /// 解压更新包
        /// </summary>
        private async Task<bool> ExtractUpdatePackageAsync(string archivePath, string extractPath)
        {
            try
            {
                LogHelper.Info($"Extracting update package: {archivePath} -> {extractPath}");

                // 确保解压路径存在
                Directory.CreateDirectory(extractPath);

                // 使用.NET的原生ZIP解压功能
                await Task.Run(() =>
                {
                    // The extraction runs on a thread-pool thread so the synchronous unzip does
                    // not block the caller. This overload does not overwrite, so a file already
                    // present under extractPath makes it throw, and the catch turns that into
                    // false.
                    ZipFile.ExtractToDirectory(archivePath, extractPath);
                });

                // 验证文件是否提取
                var extractedFiles = Directory.GetFiles(extractPath, "*", SearchOption.AllDirectories);
                LogHelper.Info($"Extracted {extractedFiles.Length} files to {extractPath}");

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error($"Failed to extract update package: {ex.Message}", ex);
                return false;
            }
        }

        /// <summary>
        /// 应用更新
        /// </summary>
        private async Task<bool> ApplyUpdateAsync(VersionCheckResult downloadInfo, string archivePath)
        {
            try
            {
                LogHelper.Info("Applying update...");

                // 解压更新包
                var extractPath = Path.Combine(AppPaths.DownloadPath, "extracted");
                // The order is extract, back up, install, then report. A failed extraction stops
                // before anything in the base folder is touched.
                if (!await ExtractUpdatePackageAsync(archivePath, extractPath))
                {
                    LogHelper.Error("Failed to extract update package");
                    return false;
                }

                // 备份当前版本
                var backupPath = Path.Combine(AppPaths.BackupPath, $"backup_{DateTime.Now:yyyyMMddHHmmss}");
                // BackupCurrentVersionAsync catches and logs its own errors, so installation goes
                // ahead even when the backup failed.
                await BackupCurrentVersionAsync(backupPath);

                // 安装更新
                if (!await InstallUpdateAsync(extractPath))
                {
                    LogHelper.Error("Failed to install update");

                    // 回滚
                    await RollbackUpdateAsync(backupPath);
                    // After an install failure the backup is copied back and false is returned. No
                    // report is sent on this path.
                    return false;
                }

                // 报告安装状态
                var report = new VersionReport
                {
                    AppName = AppConfig.Application.Name,
                    CurrentVersion = AppVersionInfo.Current.VersionString,
                    TargetVersion = downloadInfo.LatestVersion?.Version ?? string.Empty,
                    UpdateId = downloadInfo.UpdateId ?? string.Empty,
                    IsSuccess = true,
                    UpdatedAt = downloadInfo.CheckTime
                };

                // The report always carries IsSuccess = true because it is only reached after a
                // successful install. Its UpdatedAt comes from the check result's CheckTime.
                await _authService.ReportVersionUpdateAsync(report);

                LogHelper.Info("Update applied successfully");
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error("Failed to apply update", ex);
                return false;
            }
        }

        /// <summary>
        /// 备份当前版本
        /// </summary>
        private async Task BackupCurrentVersionAsync(string backupPath)
        {
            try
            {
                LogHelper.Info($"Backing up current version to: {backupPath}");

                // The folder name uses local time to the second (yyyyMMddHHmmss), so two backups
                // started in the same second share one folder.
                Directory.CreateDirectory(backupPath);

                // 备份应用程序文件
                CopyDirectory(AppPaths.BasePath, backupPath, true,
                    ["backup", "update", "temp", "logs", "cache"]);

                LogHelper.Info("Current version backup completed");
            }
            catch (Exception ex)
            {
                LogHelper.Warning($"Failed to backup current version: {ex.Message}");
            }
        }

        /// <summary>
        /// 安装更新
        /// </summary>
        private async Task<bool> InstallUpdateAsync(string updatePath)
        {
            try
            {
                // The update is copied between a stop and a start step, with overwrite on. The
                // excluded folder names keep backup, update, temp, logs and cache out of the copy
                // at every depth.
                LogHelper.Info($"Installing update from: {updatePath}");

                // 停止相关服务/进程
                await StopApplicationComponentsAsync();

                // 复制新文件
                CopyDirectory(updatePath, AppPaths.BasePath, true,
                    ["backup", "update", "temp", "logs", "cache"]);

                // 重启服务/进程
                await StartApplicationComponentsAsync();

                LogHelper.Info("Update installation completed");
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error("Failed to install update", ex);
                return false;
            }
        }

        /// <summary>
        /// 回滚更新
        /// </summary>
        private async Task RollbackUpdateAsync(string backupPath)
        {
            try
            {
                LogHelper.Warning("Rolling back update...");

                // Rollback happens only if the backup folder exists. If it does not, nothing is
                // copied and no error is logged.
                if (Directory.Exists(backupPath))
                {
                    await StopApplicationComponentsAsync();
                    CopyDirectory(backupPath, AppPaths.BasePath, true,
                        ["backup", "update", "temp", "logs", "cache"]);
                    await StartApplicationComponentsAsync();

                    LogHelper.Info("Update rollback completed");
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("Failed to rollback update", ex);
            }
        }

        /// <summary>
        /// 停止应用程序组件
        /// </summary>
        private static async Task StopApplicationComponentsAsync()
        {
            try
            {
                // Install and rollback call this before copying. It waits one second and logs.
                await Task.Delay(1000); // 给系统一点时间来关闭
                LogHelper.Info("Application components stopped");
            }
            catch (Exception ex)
            {
                LogHelper.Warning($"Failed to stop some components: {ex.Message}");
            }
        }

        /// <summary>
        /// 启动应用程序组件
        /// </summary>
        private static async Task StartApplicationComponentsAsync()
        {
            try
            {
                // Called after copying, this waits two seconds and logs.
                await Task.Delay(2000); // 给系统一点时间来完全启动
                LogHelper.Info("Application components restarted");
            }
            catch (Exception ex)
            {
                LogHelper.Warning($"Failed to restart some components: {ex.Message}");
            }
        }

        /// <summary>
        /// 检查是否需要定期更新检查
        /// </summary>
        public async Task<bool> ShouldCheckForUpdatesAsync()
        {
            try
            {
                // The cached value is the time of the last check that this method allowed. It is
                // stored for 30 days, so an older entry has expired and counts as never checked.
                var lastCheckKey = AppConfig.Cache.Keys.LastUpdateCheckAt;
                var lastCheckResult = await CacheHelper.GetAsync<DateTime>(
                    lastCheckKey);

                if (lastCheckResult.success)
                {
                    var lastCheck = lastCheckResult.data;
                    // The interval is in hours and both times are local. For example, a check 5
                    // hours ago with an interval of 24 gives 5 < 24, so the check is skipped. A
                    // stored time in the future gives a negative value and is also skipped.
                    var hoursSinceLastCheck = (DateTime.Now - lastCheck).TotalHours;

                    // 根据配置检查间隔
                    var checkInterval = AppConfig.Identity.Update.CheckInterval;

                    // When the check is allowed, the new timestamp is written before the caller
                    // runs it. So a later call inside the interval returns false even if that
                    // check never ran.
                    if (hoursSinceLastCheck < checkInterval)
                    {
                        LogHelper.Debug($"Skipping update check, last check was {hoursSinceLastCheck:F1} hours ago");
                        return false;
                    }
                }

                // 更新最后检查时间
                await CacheHelper.SetAsync(lastCheckKey, DateTime.Now, TimeSpan.FromDays(30));
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Warning($"Error checking update interval: {ex.Message}");
                return true; // 出错时默认进行更新检查
            }
        }

        /// <summary>
        /// 复制文件到指定目录
        /// </summary>
        /// <param name="sourceDir">源目录</param>
        /// <param name="targetDir">目标目录</param>
        /// <param name="override">是否覆盖已存在的文件</param>
        /// <param name="excludeDirs">指定要排除的目录名</param>
        private static void CopyDirectory(string sourceDir, string targetDir, bool @override = false, string[]? excludeDirs = null)
        {
            // Copies the files of sourceDir first, then recurses into each subfolder whose name is
            // not excluded. A missing source throws DirectoryNotFoundException, and the target
            // folder is created if needed.
            DirectoryInfo dir = new(sourceDir);
            if (!dir.Exists) throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + sourceDir);

            Directory.CreateDirectory(targetDir); // 如果目标目录不存在，则创建

            // The subfolder list is read before any files are copied, and the recursion below
            // walks only those folders.
            DirectoryInfo[] dirs = dir.GetDirectories();

            // 复制文件
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                string sPath = file.Directory!.FullName;

                string fPath = file.FullName;
                string tPath = Path.Combine(targetDir, file.Name);

                if(!@override)
                {
                    // 如果不覆盖，则跳过已存在的文件
                    if (File.Exists(tPath))
                    {
                        // The copy is skipped only when the two name suffixes, sizes and UTC write
                        // times all match. For example, C:\src\a.dll with directory C:\src gives
                        // \a.dll, and target D:\dst gives D:\dst\a.dll, which also ends in \a.dll.
                        bool runChk = fPath[sPath.Length..] == tPath[targetDir.Length..];
                        FileInfo fsChk = new(tPath);
                        if (runChk && file.Length == fsChk.Length && file.LastWriteTimeUtc == fsChk.LastWriteTimeUtc)
                        {
                            LogHelper.Debug("Skip exists file due to no change: " + tPath);
                            continue;
                        }
                    }
                }
               
                // With overwrite off, an existing file that differs reaches CopyTo with false,
                // which throws IOException and aborts the rest of the copy.
                file.CopyTo(tPath, @override);

                LogHelper.Info("Copy file overwrite=" + @override + ": " + fPath + " to " + tPath);
            }

            // Null and empty lists are treated alike as "no exclusions". Any given list is passed
            // unchanged into each recursive call.
            if (excludeDirs == null || excludeDirs.Length == 0)
            {
                excludeDirs = [];
                LogHelper.Debug("Using default exclusions: " + (excludeDirs.Length == 0 ? "no exclusions" : string.Join(", ", excludeDirs)));
            }
            else
                LogHelper.Debug("Using custom exclusions: " + string.Join(", ", excludeDirs));

            foreach (DirectoryInfo d in dirs)
            {
                // Names are compared without regard to case against the folder's own name only. So
                // "Logs" is skipped at any depth, while a path such as a\logs cannot be matched as
                // a whole.
                if (excludeDirs.Length > 0 && Array.Exists(excludeDirs, element => string.Equals(element, d.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    LogHelper.Debug("Skip excluded directory: " + d.FullName);
                    continue;
                }

                // The target subfolder keeps the source folder's name and is created by the
                // recursive call.
                var rFac = Path.Combine(targetDir, d.Name);
                // 递归复制子目录
                CopyDirectory(d.FullName, rFac, @override, excludeDirs);
            }
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            try
            {
                // The field is cleared after Dispose, so a later GetSparkleUpdater call builds a
                // new updater instead of returning the disposed one.
                if (_sparkleUpdater != null)
                {
                    _sparkleUpdater.Dispose();
                    _sparkleUpdater = null;
                    LogHelper.Debug("SparkleUpdater disposed");
                }
            }
            catch (Exception ex)
            {
                LogHelper.Warning($"Error disposing SparkleUpdater: {ex.Message}");
            }
        }
    }
}
