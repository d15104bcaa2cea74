// Stands in for the NetSparkleUpdater library (not served on NuGet): checks an app cast for a newer
// version than the running app, downloads and verifies it, and starts its installer. Written from the
// calls of the WPF tuner app (src/DorvoZa_Identity: AppUpdater, NewDwnlDialog) and of the signed update
// engine (src/DorvoZa/Update: UpdateEngine, which plugs in its own app cast download, reader and signature
// check); it shows no UI of its own.
using NetSparkleUpdater.Configurations;
using NetSparkleUpdater.Downloaders;
using NetSparkleUpdater.Enums;
using NetSparkleUpdater.Interfaces;
using NetSparkleUpdater.SignatureVerifiers;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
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

        /// <summary>Log output; this stand-in writes no log.</summary>
        public object? LogWriter { get; set; }

        /// <summary>Raised before an installer starts; Cancel asks the app to stay open.</summary>
        public event EventHandler<CancelEventArgs>? PreparingToExit;

        /// <summary>The library's own dialogs; this stand-in has none, so it stays unused.</summary>
        public object? UIFactory { get; set; }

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
        public async Task<(UpdateAvailability Status, bool JustUpdated, AppCastItem? Item)> CheckForUpdatesQuietly()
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
            catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException or XmlException)
            {
                return (UpdateAvailability.CouldNotDetermine, justUpdated, null);
            }

            AppCastItem? newest = null;
            Version? newestVersion = null;
            foreach (var item in items)
            {
                if (Version.TryParse(item.Version, out var v) && (newestVersion == null || v > newestVersion))
                {
                    newest = item;
                    newestVersion = v;
                }
            }

            if (newest == null || newestVersion! <= running)
                return (UpdateAvailability.UpdateNotAvailable, justUpdated, null);
            return (UpdateAvailability.UpdateAvailable, justUpdated, newest);
        }

        /// <summary>
        /// Downloads the release into the temp folder and checks its signature; a file that fails the
        /// check is deleted and an <see cref="InvalidDataException"/> thrown. Returns the file's path.
        /// </summary>
        public async Task<string> DownloadUpdateAsync(AppCastItem item, CancellationToken cancellationToken = default)
        {
            var source = new Uri(item.DownloadLink);
            var path = Path.Combine(Path.GetTempPath(), Path.GetFileName(source.LocalPath));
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
}
