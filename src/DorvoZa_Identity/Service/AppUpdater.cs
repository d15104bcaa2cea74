using NetSparkleUpdater;
using NetSparkleUpdater.Downloaders;
using NetSparkleUpdater.Enums;
using NetSparkleUpdater.SignatureVerifiers;
using System.Windows;

namespace DorvoZa_Identity.Service
{
    /// <summary>
    /// Handles silent background update checks on app launch.
    /// </summary>
    public class AppUpdater
    {
        private SparkleUpdater _sparkle;

        public AppUpdater(string appCastUrl, string pubKey)
        {
            // In Strict mode, anything without a valid Ed25519 signature for pubKey is rejected.
            // The empty progress callback leaves download progress to the dialog.
            _sparkle = new SparkleUpdater(appCastUrl, new Ed25519Checker(SecurityMode.Strict, pubKey))
            {
                UIFactory           = null,          // we handle UI ourselves
                RelaunchAfterUpdate = false,         // app handles its own restart
                CustomDownloader    = new UpdateDownloader(new Action<long, long>((t, p) => { })),
            };
        }

        /// <summary>
        /// Checks for update silently; shows dialog only if one is available.
        /// </summary>
        public async Task CheckAndPromptAsync(Window parent)
        {
            // The quiet check shows none of the updater's own UI. Every result other than
            // UpdateAvailable returns without showing anything.
            var (available, justUpdated, item) = await _sparkle.CheckForUpdatesQuietly();
            if (available == UpdateAvailability.UpdateAvailable)
            {
                // Reached only on UpdateAvailable, which is the case where the check returns the
                // update item.
                var dlg = new NewDwnlDialog(_sparkle, item!, justUpdated);
                dlg.Owner = parent;
                // ShowDialog blocks until the dialog closes, so the returned task completes only
                // after the user has answered.
                dlg.ShowDialog();
            }
        }
    }
}
