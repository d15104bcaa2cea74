using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace DorvoZaID
{
    /// <summary>
    /// Shown when the WebView2 runtime the login pages need is missing: offers its download page.
    /// </summary>
    public class WebView2DownloadWindow : Window
    {
        private const string DownloadUrl = "https://developer.microsoft.com/microsoft-edge/webview2/";

        public WebView2DownloadWindow()
        {
            Title = "macro·tuner Login";
            SizeToContent = SizeToContent.WidthAndHeight;
            var download = new Button { Content = "Open download page", Margin = new Thickness(0, 12, 0, 0) };
            download.Click += (s, e) =>
            {
                Process.Start(new ProcessStartInfo(DownloadUrl) { UseShellExecute = true });
                Close();
            };
            Content = new StackPanel
            {
                Margin = new Thickness(16),
                Children =
                {
                    new TextBlock { Text = "The login needs the Microsoft Edge WebView2 runtime, which is not installed." },
                    download,
                },
            };
        }

        public static void Run() => new WebView2DownloadWindow().ShowDialog();
    }
}
