// Stands in for the legacy NetSparkle library (namespace NetSparkle, not served on NuGet): the updater that
// reads a Sparkle RSS app cast, compares its newest release with the running app and tells its events. Written
// from the calls of DorvoZa.Updater.Services.UpdateChecker. It has no window, so a found update that is to be
// put to the user (UpdateDetected) is answered "not now".
using System.ComponentModel;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using NetSparkle.Enums;
using NetSparkle.Interfaces;
using NetSparkle.Models;

namespace NetSparkle
{
    public class Sparkle : IUpdateCheckState
    {
        private static readonly HttpClient Http = new();
        private static readonly TimeSpan CheckFrequency = TimeSpan.FromHours(24);
        private readonly string? _appCastUrl;
        private Timer? _loop;

        public Sparkle(string? appCastUrl) => _appCastUrl = appCastUrl;

        public event EventHandler<UpdateDetectedEventArgs>? UpdateAvailable;
        public event EventHandler<UpdateDetectedEventArgs>? UserRespondedToUpdate;
        public event EventHandler<DownloadProgressEventArgs>? DownloadMadeProgress;
        public event EventHandler<AsyncCompletedEventArgs>? DownloadFileCompleted;
        /// <summary>Raised with the newest release of the app cast (an empty item when it has none).</summary>
        public event EventHandler<AppCastItem>? NoUpdatesFound;
        public event EventHandler<UpdateCheckFailedEventArgs>? UpdateCheckFailed;

        /// <summary>The check and download state; this stand-in downloads nothing itself.</summary>
        public IUpdateCheckState UpdateChecker => this;

        public DownloadedFile? DownloadPathForUpdate { get; private set; }

        /// <summary>Checks every 24 hours in the background; at once too when <paramref name="doInitialCheck"/>
        /// (<paramref name="forceInitialCheck"/>: this stand-in keeps no last-check time, so every check runs).</summary>
        public void StartLoop(bool doInitialCheck, bool forceInitialCheck)
        {
            _loop?.Dispose();
            _loop = new Timer(_ => _ = SilentCheckForUpdatesAtUserRequest(), null,
                doInitialCheck ? TimeSpan.Zero : CheckFrequency, CheckFrequency);
        }

        /// <summary>Stops the background checks that <see cref="StartLoop"/> began.</summary>
        public void StopLoop()
        {
            _loop?.Dispose();
            _loop = null;
        }

        /// <summary>
        /// Reads the app cast and raises <see cref="UpdateAvailable"/> when its newest release is newer than the
        /// running app (its entry assembly), <see cref="NoUpdatesFound"/> when not, and
        /// <see cref="UpdateCheckFailed"/> when the app cast cannot be read.
        /// </summary>
        public async Task SilentCheckForUpdatesAtUserRequest()
        {
            AppCastItem? newest = null;
            Version? newestVersion = null;
            try
            {
                var text = await Http.GetStringAsync(_appCastUrl);
                foreach (var element in XDocument.Parse(text).Descendants("item"))
                {
                    var item = new AppCastItem();
                    if (AppCastItem.TryRead(element, item) && Version.TryParse(item.Version, out var v)
                        && (newestVersion == null || v > newestVersion))
                    {
                        newest = item;
                        newestVersion = v;
                    }
                }
            }
            catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException or XmlException
                                           or InvalidOperationException or UriFormatException)
            {
                UpdateCheckFailed?.Invoke(this, new UpdateCheckFailedEventArgs(ex));
                return;
            }

            var running = Assembly.GetEntryAssembly()?.GetName().Version ?? new Version(0, 0);
            if (newest != null && newestVersion! > running)
                UpdateAvailable?.Invoke(this, new UpdateDetectedEventArgs(newest, null));
            else
                NoUpdatesFound?.Invoke(this, newest ?? new AppCastItem());
        }

        /// <summary>Puts <paramref name="item"/> to the user. There is no window to ask in, so the answer is
        /// <see cref="UserResponse.DismissUpdateForNow"/>.</summary>
        public void UpdateDetected(AppCastItem item)
            => UserRespondedToUpdate?.Invoke(this, new UpdateDetectedEventArgs(item, UserResponse.DismissUpdateForNow));
    }
}
