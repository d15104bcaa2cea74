// Stands in for the NetSparkleUpdater library (not served on NuGet): checks an app cast for a newer
// version than the running app, downloads and verifies it, and starts its installer. Written from the
// calls of the WPF tuner app (src/DorvoZa_Identity: AppUpdater, NewDwnlDialog), of the signed update
// engine (src/DorvoZa/Update: UpdateEngine, which plugs in its own app cast download, reader and signature
// check), of the updaters of src/DorvoZa/Identity (Updater/Updater.cs, VersionService) and of the console
// updater (src/ConsoleUpdater.cs); it shows no UI of its own.
using NetSparkleUpdater.AppCastHandlers;
using NetSparkleUpdater.Configurations;
using NetSparkleUpdater.Downloaders;
using NetSparkleUpdater.Enums;
using NetSparkleUpdater.Interfaces;
using NetSparkleUpdater.SignatureVerifiers;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text.Json;
using System.Xml;

namespace NetSparkleUpdater
{
    public class SparkleUpdater : IDisposable
    {
        private static readonly HttpClient Http = new HttpClient();
        private readonly string _appCastUrl;
        private readonly Ed25519Checker _signatureVerifier;
        private readonly ISignatureVerifier? _verifier;

        public SparkleUpdater(string appCastUrl, Ed25519Checker signatureVerifier)
        {
            _appCastUrl = appCastUrl;
            _signatureVerifier = signatureVerifier;
        }

        /// <param name="referenceAssembly">The installed app file whose version is the one to compare against
        /// (read through <see cref="Configuration"/>).</param>
        public SparkleUpdater(string appCastUrl, ISignatureVerifier signatureVerifier, string referenceAssembly)
        {
            _appCastUrl = appCastUrl;
            _verifier = signatureVerifier;
            _signatureVerifier = null!;
        }

        /// <summary>Installed version the app cast is compared against; when null the entry assembly's version is.</summary>
        public Configuration? Configuration { get; set; }

        /// <summary>Fetches the app cast text; when null it is fetched with a plain GET.</summary>
        public IAppCastDataDownloader? AppCastDataDownloader { get; set; }

        /// <summary>Reads the app cast text; when null it is read as a Sparkle RSS feed.</summary>
        public IAppCastGenerator? AppCastGenerator { get; set; }

        public UserInteractionMode UserInteractionMode { get; set; }

        /// <summary>This stand-in never ends the app; the flag is kept for the callers that set it.</summary>
        public bool ShouldKillParentProcessWhenStartingInstaller { get; set; }

        /// <summary>Whether the downloaded file's name must match the server's; this stand-in keeps the link's name.</summary>
        public bool CheckServerFileName { get; set; }

        /// <summary>Log output; null writes no log.</summary>
        public Interfaces.ILogger? LogWriter { get; set; }

        /// <summary>Raised before an installer starts; Cancel asks the app to stay open.</summary>
        public event EventHandler<CancelEventArgs>? PreparingToExit;

        /// <summary>The library's own dialogs; this stand-in has none and only makes the update checker
        /// that decides whether a found update is offered.</summary>
        public IUIFactory? UIFactory { get; set; } = new QuietUIFactory();

        /// <summary>Picks the releases that are offered; when null every release newer than the installed one is.</summary>
        public AppCastReader? UpdateFeedReader { get; set; }

        /// <summary>Offer the installed version again.</summary>
        public bool ReinstallCurrentVersion { get; set; }

        /// <summary>This stand-in shows no toast and runs no schedule, UI thread or exit of its own; the flags
        /// are kept for the callers that set them.</summary>
        public bool UseNotificationToast { get; set; }
        public bool ScheduleCheckEnabled { get; set; }
        public bool QuitAfterUpdateInstall { get; set; }
        public bool ShowsUIOnMainThread { get; set; }

        /// <summary>Folder downloads are written to; when null the temp folder.</summary>
        public string? DownloadTarget { get; set; }

        /// <summary>The app's own program file.</summary>
        public string? ApplicationExe { get; set; }

        /// <summary>The installer <see cref="CustomInitiateUpdate"/> starts (after unpacking a zip download into
        /// <see cref="DownloadTarget"/>); when null the downloaded file itself.</summary>
        public string? RestartExecutablePath { get; set; }
        public string? RestartExecutableName { get; set; }
        public string? CustomInstallerArguments { get; set; }

        /// <summary>Raised by <see cref="InitAndBeginDownload"/> with the checked file's path.</summary>
        public event Action<AppCastItem, string>? DownloadFinished;

        /// <summary>Raised by <see cref="InitAndBeginDownload"/> when the download fails or its signature is not valid.</summary>
        public event Action<AppCastItem, string?, Exception>? DownloadHadError;

        /// <summary>Start the app again once the installer has finished.</summary>
        public bool RelaunchAfterUpdate { get; set; }

        public UpdateDownloader? CustomDownloader { get; set; }

        /// <summary>Version of the running app (its entry assembly).</summary>
        public static Version InstalledVersion
            => Assembly.GetEntryAssembly()?.GetName().Version ?? new Version(0, 0);

        /// <summary>
        /// Fetches the app cast and compares its newest release with the running version, without UI.
        /// JustUpdated: the running version differs from the one seen at the previous check.
        /// </summary>
        public async Task<UpdateInfo> CheckForUpdatesQuietly()
        {
            var running = Configuration is null ? InstalledVersion : Version.Parse(Configuration.InstalledVersion);
            bool justUpdated = RememberRunningVersion(running);

            List<AppCastItem> items;
            try
            {
                // A plugged-in downloader and reader replace the plain GET and the RSS reading; the
                // reader then checks the feed itself (SecurityMode.OnlyVerifySoftwareDownloads).
                var text = AppCastDataDownloader is null ? await Http.GetStringAsync(_appCastUrl)
                    : await AppCastDataDownloader.DownloadAndGetAppCastDataAsync(_appCastUrl);
                items = AppCastGenerator is null ? AppCastItem.Parse(text) : (await AppCastGenerator.DeserializeAppCastAsync(text)).Items;
            }
            catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException or XmlException or JsonException)
            {
                LogWriter?.PrintMessage("App cast {0} could not be read: {1}", _appCastUrl, ex.Message);
                return new UpdateInfo(UpdateStatus.CouldNotDetermine, null, null, justUpdated);
            }

            AppCastItem? newest = null;
            Version? newestVersion = null;
            foreach (var item in items)
            {
                if (TryParseVersion(item.Version, out var v) && (newestVersion == null || v > newestVersion))
                {
                    newest = item;
                    newestVersion = v;
                }
            }

            var updates = (UpdateFeedReader ?? new AppCastReader()).GetAvailableUpdates(items, running);
            if (ReinstallCurrentVersion && updates.Count == 0 && newestVersion == running)
                updates.Add(newest!);
            var status = updates.Count > 0 ? UpdateStatus.UpdateAvailable : UpdateStatus.UpdateNotAvailable;
            LogWriter?.PrintMessage("App cast {0}: {1} ({2} update(s), installed {3})", _appCastUrl, status, updates.Count, running);
            return new UpdateInfo(status, updates, newest == null ? null : new LatestVersionInfo(newest, running, status), justUpdated);
        }

        /// <summary>Downloads and checks <paramref name="item"/>, then raises <see cref="DownloadFinished"/>
        /// or <see cref="DownloadHadError"/>.</summary>
        public async Task InitAndBeginDownload(AppCastItem item)
        {
            string path;
            try
            {
                path = await DownloadUpdateAsync(item);
            }
            catch (Exception ex)
            {
                LogWriter?.PrintMessage("Download of {0} failed: {1}", item.DownloadLink, ex.Message);
                DownloadHadError?.Invoke(item, null, ex);
                return;
            }
            DownloadFinished?.Invoke(item, path);
        }

        /// <summary>The download-and-install step for <paramref name="updates"/> (no window in this stand-in).</summary>
        public DownloadAndInstallWindow GetDownloadAndInstallWindow(List<AppCastItem>? updates) => new(updates);

        /// <summary>
        /// Downloads and checks the first update of <paramref name="window"/>, unpacks a zip download into the
        /// download folder and starts <see cref="RestartExecutablePath"/> with <see cref="CustomInstallerArguments"/>
        /// (Windows only).
        /// </summary>
        public async Task<UpdateAvailabilityResult> CustomInitiateUpdate(DownloadAndInstallWindow window)
        {
            var item = window.Updates?.FirstOrDefault();
            if (item == null)
                return UpdateAvailabilityResult.NoUpdate;

            string path;
            try
            {
                path = await DownloadUpdateAsync(item);
            }
            catch (Exception ex)
            {
                LogWriter?.PrintMessage("Download of {0} failed: {1}", item.DownloadLink, ex.Message);
                return UpdateAvailabilityResult.DownloadFailed;
            }

            if (string.Equals(Path.GetExtension(path), ".zip", StringComparison.OrdinalIgnoreCase))
                ZipFile.ExtractToDirectory(path, Path.GetDirectoryName(path)!, overwriteFiles: true);
            var installer = RestartExecutablePath ?? path;
            if (!OperatingSystem.IsWindows())
                return UpdateAvailabilityResult.InstallerNotSupported;
            if (!File.Exists(installer))
                return UpdateAvailabilityResult.DownloadFailed;
            Process.Start(new ProcessStartInfo(installer, CustomInstallerArguments ?? "") { UseShellExecute = true });
            return UpdateAvailabilityResult.InstallerStarted;
        }

        /// <summary>
        /// Downloads the release into the temp folder and checks its signature; a file that fails the
        /// check is deleted and an <see cref="InvalidDataException"/> thrown. Returns the file's path.
        /// </summary>
        public async Task<string> DownloadUpdateAsync(AppCastItem item, CancellationToken cancellationToken = default)
        {
            var source = new Uri(item.DownloadLink);
            var folder = DownloadTarget ?? Path.GetTempPath();
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, Path.GetFileName(source.LocalPath));
            await (CustomDownloader ?? new UpdateDownloader(null)).DownloadAsync(source, path, cancellationToken);
            if (_verifier is null ? !_signatureVerifier.VerifySignature(item.DownloadSignature, await File.ReadAllBytesAsync(path, cancellationToken))
                : _verifier.VerifySignatureOfFile(item.DownloadSignature, path) != ValidationResult.Valid)
            {
                File.Delete(path);
                throw new InvalidDataException($"The download of version {item.Version} does not carry a valid signature.");
            }
            return path;
        }

        /// <summary>Starts the downloaded installer; the caller then quits so that files can be replaced.</summary>
        public void InstallUpdate(string installerPath)
        {
            PreparingToExit?.Invoke(this, new CancelEventArgs());
            var app = Environment.ProcessPath;
            // To relaunch, a shell outlives this app: it waits for the installer, then starts the app again.
            Process.Start(RelaunchAfterUpdate && app != null
                ? new ProcessStartInfo("cmd.exe", $"/c start \"\" /wait \"{installerPath}\" & start \"\" \"{app}\"") { CreateNoWindow = true }
                : new ProcessStartInfo(installerPath) { UseShellExecute = true });
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>Reads an app cast version; a leading "v" is allowed.</summary>
        internal static bool TryParseVersion(string? text, out Version version)
            => Version.TryParse((text ?? "").Trim().TrimStart('v', 'V'), out version!);

        private static bool RememberRunningVersion(Version running)
        {
            var name = Assembly.GetEntryAssembly()?.GetName().Name ?? "app";
            var file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), name, "last-run-version");
            try
            {
                var last = File.Exists(file) ? File.ReadAllText(file).Trim() : null;
                Directory.CreateDirectory(Path.GetDirectoryName(file)!);
                File.WriteAllText(file, running.ToString());
                return last != null && last != running.ToString();
            }
            catch (IOException)
            {
                return false;
            }
        }
    }

    /// <summary>The download-and-install step of <see cref="SparkleUpdater.CustomInitiateUpdate"/>.</summary>
    public class DownloadAndInstallWindow
    {
        public DownloadAndInstallWindow(List<AppCastItem>? updates) => Updates = updates;

        public List<AppCastItem>? Updates { get; }
    }

    /// <summary>No windows: a found update is offered when the check found one, or when the installed
    /// version is to be installed again.</summary>
    public class QuietUIFactory : IUIFactory, IUpdateChecker
    {
        public IUpdateChecker CreateUpdateChecker() => this;

        public Task<bool> IsUpdateAvailable(bool isUserRequested, UpdateStatus status, string? skippedVersion, bool reinstallCurrentVersion)
            => Task.FromResult(status == UpdateStatus.UpdateAvailable || reinstallCurrentVersion);
    }
}
