using NetSparkleUpdater;
using System.Windows;

namespace DorvoZa_Identity.Service
{
    /// <summary>
    /// Offers the update that <see cref="AppUpdater"/> found; on "Download and install" it downloads and
    /// verifies the release, starts its installer and quits the app so the installer can replace files.
    /// </summary>
    public partial class NewDwnlDialog : Window
    {
        private readonly SparkleUpdater _sparkle;
        private readonly AppCastItem _item;

        public NewDwnlDialog(SparkleUpdater sparkle, AppCastItem item, bool justUpdated)
        {
            _sparkle = sparkle;
            _item = item;
            InitializeComponent();
            MessageText.Text = justUpdated
                ? $"The app was just updated to {SparkleUpdater.InstalledVersion}, and version {item.Version} is out already."
                : $"Version {item.Version} is available (you have {SparkleUpdater.InstalledVersion}).";
        }

        private async void Download_Click(object sender, RoutedEventArgs e)
        {
            DownloadButton.IsEnabled = false;
            Progress.IsIndeterminate = true;
            Progress.Visibility = Visibility.Visible;
            try
            {
                var installer = await _sparkle.DownloadUpdateAsync(_item);
                _sparkle.InstallUpdate(installer);
                DialogResult = true;
                Application.Current.Shutdown();
            }
            catch (Exception ex)
            {
                MessageText.Text = "The update failed: " + ex.Message;
                DownloadButton.IsEnabled = true;
                Progress.Visibility = Visibility.Collapsed;
            }
        }
    }
}
