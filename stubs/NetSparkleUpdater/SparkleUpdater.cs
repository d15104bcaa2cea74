// Stands in for the NetSparkleUpdater library (not served on NuGet): checks an app cast for a newer
// version than the running app, downloads and verifies it, and starts its installer. Written from the
// calls of the WPF tuner app (src/DorvoZa_Identity: AppUpdater, NewDwnlDialog); it shows no UI of its own.
using NetSparkleUpdater.Downloaders;
using NetSparkleUpdater.Enums;
using NetSparkleUpdater.SignatureVerifiers;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Xml;

namespace NetSparkleUpdater
{
    public class SparkleUpdater
    {
        private static readonly HttpClient Http = new HttpClient();
        private readonly string _appCastUrl;
        private readonly Ed25519Checker _signatureVerifier;

        public SparkleUpdater(string appCastUrl, Ed25519Checker signatureVerifier)
        {
            _appCastUrl = appCastUrl;
            _signatureVerifier = signatureVerifier;
        }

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
            var running = InstalledVersion;
            bool justUpdated = RememberRunningVersion(running);

            List<AppCastItem> items;
            try
            {
                items = AppCastItem.Parse(await Http.GetStringAsync(_appCastUrl));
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
            if (!_signatureVerifier.VerifySignature(item.DownloadSignature, await File.ReadAllBytesAsync(path, cancellationToken)))
            {
                File.Delete(path);
                throw new InvalidDataException($"The download of version {item.Version} does not carry a valid signature.");
            }
            return path;
        }

        /// <summary>Starts the downloaded installer; the caller then quits so that files can be replaced.</summary>
        public void InstallUpdate(string installerPath)
        {
            var app = Environment.ProcessPath;
            // To relaunch, a shell outlives this app: it waits for the installer, then starts the app again.
            Process.Start(RelaunchAfterUpdate && app != null
                ? new ProcessStartInfo("cmd.exe", $"/c start \"\" /wait \"{installerPath}\" & start \"\" \"{app}\"") { CreateNoWindow = true }
                : new ProcessStartInfo(installerPath) { UseShellExecute = true });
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
