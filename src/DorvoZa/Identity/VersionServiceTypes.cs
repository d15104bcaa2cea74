using System.Collections.Concurrent;
using System.Text.Json;
using NetSparkleUpdater;
using NetSparkleUpdater.AppCastHandlers;

namespace DorvoZa.Identity
{
    /// <summary>客户端版本管理服务</summary>
    public interface IVersionService
    {
    }

    /// <summary>更新检查摘要</summary>
    public class UpdateSummary
    {
        /// <summary>1: the check ran; 0: it did not.</summary>
        public int Success { get; set; }
        public string? Message { get; set; }
        public DateTime CheckTime { get; set; }
        public bool UpdateAvailable { get; set; }
        public bool HasMandatoryUpdate { get; set; }
        public ConcurrentDictionary<string, string>? UcAppMetadataDict { get; set; }
        public string? UpdateVersion { get; set; }
        public string? UpdateDescription { get; set; }
        public long DownloadSize { get; set; }
        public DateTime ReleaseDate { get; set; }
    }

    /// <summary>Identity Gateway 版本检查请求</summary>
    public class VersionUpdateRequest
    {
        public string AppName { get; set; } = "";
        public string CurrentVersion { get; set; } = "";
        public string Platform { get; set; } = "";
        public string Architecture { get; set; } = "";
    }

    /// <summary>Identity Gateway 版本检查结果</summary>
    public class VersionCheckResult
    {
        public VersionCheckResult()
        {
        }

        public VersionCheckResult(bool success, string message)
        {
            Success = success;
            Message = message;
        }

        public bool Success { get; set; }
        public string? Message { get; set; }
        public VersionUpdateInfo? LatestVersion { get; set; }
        public string? UpdateId { get; set; }
        public DateTime CheckTime { get; set; } = DateTime.UtcNow;
    }

    /// <summary>The release the gateway offers.</summary>
    public class VersionUpdateInfo
    {
        public string? Version { get; set; }
    }

    /// <summary>安装结果报告</summary>
    public class VersionReport
    {
        public string AppName { get; set; } = "";
        public string CurrentVersion { get; set; } = "";
        public string TargetVersion { get; set; } = "";
        public string UpdateId { get; set; } = "";
        public bool IsSuccess { get; set; }
        public DateTime UpdatedAt { get; set; }
    }

    /// <summary>
    /// 条件AppCastHandler: offers only the releases of the installed build's channel (the item's JSON metadata
    /// "canonical_tag"); a release without that tag is offered to every channel.
    /// </summary>
    public class NsConditionalAppcastHandler : AppCastReader
    {
        private readonly string _appCastUrl;
        private readonly string _canonicalTag;

        public NsConditionalAppcastHandler(string appCastUrl, string canonicalTag)
        {
            _appCastUrl = appCastUrl;
            _canonicalTag = canonicalTag;
        }

        // NetSparkle's item: DorvoZa.Identity.AppCastItem (UpdateChecker.cs) would hide it.
        public override List<NetSparkleUpdater.AppCastItem> GetAvailableUpdates(IEnumerable<NetSparkleUpdater.AppCastItem> items, Version installed)
        {
            var offered = base.GetAvailableUpdates(items, installed)
                .Where(item => item.JsonMetadataDict is null
                               || !item.JsonMetadataDict.TryGetValue("canonical_tag", out var tag)
                               || string.Equals(tag, _canonicalTag, StringComparison.OrdinalIgnoreCase))
                .ToList();
            LogHelper.Debug($"{_appCastUrl}: {offered.Count} update(s) for canonical_tag {_canonicalTag}");
            return offered;
        }
    }

    public static class LogHelper
    {
        public static void Debug(string message) => Console.WriteLine($"[DEBUG] {message}");

        public static void Info(string message) => Logger.Info(message);

        public static void Warning(string message) => Logger.Warning(message);

        public static void Error(string message, Exception? exception = null)
        {
            if (exception is null)
                Logger.Error(message);
            else
                Logger.Error(exception, message);
        }
    }

    /// <summary>A small cache of JSON files (AppPaths.BasePath/cache), each value with its expiry time.</summary>
    public static class CacheHelper
    {
        private sealed record Entry<T>(DateTime ExpiresUtc, T Value);

        public static async Task<(bool success, T data)> GetAsync<T>(string key)
        {
            try
            {
                var path = PathOf(key);
                if (!File.Exists(path))
                    return (false, default!);
                var entry = JsonSerializer.Deserialize<Entry<T>>(await File.ReadAllTextAsync(path));
                if (entry is null || entry.ExpiresUtc <= DateTime.UtcNow)
                {
                    File.Delete(path);
                    return (false, default!);
                }
                return (true, entry.Value);
            }
            catch (Exception ex) when (ex is IOException or JsonException or UnauthorizedAccessException)
            {
                return (false, default!);
            }
        }

        public static async Task SetAsync<T>(string key, T value, TimeSpan lifetime)
        {
            var path = PathOf(key);
            Directory.CreateDirectory(Path.GetDirectoryName(path)!);
            await File.WriteAllTextAsync(path, JsonSerializer.Serialize(new Entry<T>(DateTime.UtcNow + lifetime, value)));
        }

        private static string PathOf(string key)
        {
            var name = string.Concat(key.Select(c => char.IsLetterOrDigit(c) || c is '.' or '_' or '-' ? c : '_'));
            return Path.Combine(AppPaths.BasePath, "cache", name + ".json");
        }
    }

    /// <summary>Folders of the installed app.</summary>
    public static partial class AppPaths
    {
        /// <summary>The install folder (Inno's /DIR).</summary>
        public static string HomePath => AppContext.BaseDirectory;

        /// <summary>The app's files, which an update replaces.</summary>
        public static string BasePath => AppContext.BaseDirectory;

        /// <summary>The app's own program file.</summary>
        public static string ExePath => Environment.ProcessPath ?? Path.Combine(AppContext.BaseDirectory, AppInfo.Name + ".exe");

        /// <summary>Where updates are downloaded (a writable folder, not the install folder itself).</summary>
        public static string DownloadPath => Path.Combine(BasePath, "update");

        public static string BackupPath => Path.Combine(BasePath, "backup");
    }
}

namespace DorvoZa.Configuration
{
    using System.Reflection;
    using DorvoZa.Identity;

    public static class AppConfig
    {
        public static class Application
        {
            public static string Name => AppInfo.Name;
        }

        public static class Cache
        {
            public static class Keys
            {
                public const string LastUpdateCheckAt = "last_update_check_at";
            }
        }

        public static class Identity
        {
            public static class Update
            {
                /// <summary>Hours between two automatic update checks.</summary>
                public static double CheckInterval { get; set; } = 24;
            }
        }
    }

    /// <summary>The installed build: its version and the release channel it was published to.</summary>
    public sealed class AppVersionInfo
    {
        private AppVersionInfo(string versionString, string canonicalTag)
        {
            VersionString = versionString;
            CanonicalTag = canonicalTag;
        }

        public static AppVersionInfo Current { get; } = Read();

        public string VersionString { get; }

        /// <summary>The channel (the build's "canonical_tag" assembly metadata); "latest" when the build names none.</summary>
        public string CanonicalTag { get; }

        private static AppVersionInfo Read()
        {
            var assembly = Assembly.GetEntryAssembly() ?? typeof(AppVersionInfo).Assembly;
            var tag = assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
                .FirstOrDefault(a => a.Key == "canonical_tag")?.Value;
            return new AppVersionInfo(AppVersion.Current.ToString(), string.IsNullOrWhiteSpace(tag) ? "latest" : tag);
        }
    }
}
