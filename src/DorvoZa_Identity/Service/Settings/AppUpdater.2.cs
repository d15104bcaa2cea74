using NetSparkleUpdater;
using NetSparkleUpdater.Enums;
using NetSparkleUpdater.SignatureVerifiers;
using NetSparkleUpdater.Downloaders;
using System.Windows;

namespace DorvoZa_Identity.Service.Settings
{
    public class AppUpdater
    {
        private SparkleUpdater _sparkle;

        public AppUpdater(string appCastUrl, string pubKey)
        {
            _sparkle = new SparkleUpdater(appCastUrl, new Ed25519Checker(SecurityMode.Strict, pubKey))
            {
                UIFactory        = null,      // suppress updater's own dialogs
                RelaunchAfterUpdate = false,  // we use our own relaunch
                CustomDownloader = new UpdateDownloader(new Action<long, long>((a, b) => { })),
            };
        }

        public async Task CheckAndPromptAsync(Window parent)
        {
            var (available, justUpdated, item) = await _sparkle.CheckForUpdatesQuietly();
            if (available == UpdateAvailability.UpdateAvailable)
            {
                var dlg = new NewDwnlDialog(_sparkle, item!, justUpdated);
                dlg.Owner = parent;
                dlg.ShowDialog();
            }
        }
    }
}
