using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Web.WebView2.Core;
using Duende.IdentityModel.OidcClient;
using DorvoZaID; // for AuthHelper if needed

namespace DorvoZaID
{
    public partial class Login : Page
    {
        // Use the same options as in CallbackIdSkipNotes so both can operate independently
        private readonly OidcClientOptions _oidcOptions;

        public Login(OidcClientOptions options)
        {
            // Null options are rejected here, so the OidcClient below always gets a value.
            _oidcOptions = options ?? throw new ArgumentNullException(nameof(options));
            InitializeComponent();
            Loaded += LoginPage_Loaded;
        }

        /// <summary>
        /// Runs on every Loaded event, so a page loaded again prepares and starts a new login.
        /// </summary>
        private async void LoginPage_Loaded(object? sender, RoutedEventArgs e)
        {
            try
            {
                // Ensure the WebView2 core is initialized.
                await loginWebView.EnsureCoreWebView2Async(null);
            }
            catch (WebView2RuntimeNotFoundException)
            {
                // Without the WebView2 runtime, no login request is prepared and the page stops
                // after showing the download window.
                WebView2DownloadWindow.Run();
                return;
            }

            // Prepare the authorization request and navigate the embedded browser to it.
            var browser = new OidcClient(_oidcOptions);
            var state = await browser.PrepareLoginAsync();
            NavigateToAuthorizeUrl(state.StartUrl);
        }

        private void NavigateToAuthorizeUrl(string authUrl)
        {
            // Navigate the WebView2 control to the authorization endpoint.
            try
            {
                // An exception from the Uri constructor or the Source setter falls through to
                // Navigate. That fallback does nothing while CoreWebView2 is null.
                loginWebView.Source = new Uri(authUrl);
            }
            catch
            {
                // fallback - if Source assignment fails, try CoreWebView2.Navigate
                loginWebView.CoreWebView2?.Navigate(authUrl);
            }

            // Hide the control until navigation completes:
            loginWebView.Visibility = Visibility.Hidden;
            // One-shot handler: the next completed navigation shows the control and hands later
            // events to LoginWebView_Navigated.
            loginWebView.NavigationCompleted += LoginWebView_StartNavigate;
        }

        private void LoginWebView_StartNavigate(object? sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            // Remove the original handler (StartNavigate)
            loginWebView.NavigationCompleted -= LoginWebView_StartNavigate;

            // Attach the debug handler to catch subsequent navigations — we need this to get to the template redirect part in our case.
            loginWebView.NavigationCompleted += LoginWebView_Navigated;

            // Show the control now that the page is ready
            loginWebView.Visibility = Visibility.Visible;
        }

        private void LoginWebView_Navigated(object? sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            // The CoreWebView2.Source holds the latest URL after navigation finished.
            var newUrl = loginWebView.CoreWebView2?.Source;

            // Every completed navigation is checked. Only the sendToApp prefix hides the page and
            // starts the hand-off.
            if (!string.IsNullOrWhiteSpace(newUrl))
            {
                //--------------------- ONLY OCCURS FOR RESETTING PASSWORD RIGHT NOW ---------------------//
                if (newUrl.StartsWith("client://localhost/#/?calledFor=sendToApp"))
                {
                    var uri = new Uri(newUrl);
                    
                    // Hide the page while we prepare and start the MainWindow.
                    this.Visibility = Visibility.Hidden;
                    
                    // Close other callbacks/ports.
                    var authHelper = (AuthHelper)Application.Current.Properties["KA28AD85"];
                    // The helper must already be stored under this key. A missing entry casts to
                    // null and this call throws.
                    authHelper.H6001227D();
                    
                    // Now call the shared handler which inspects query params and decides the flow.
                    var loginResult = AuthHelper.InterpretUrl(uri);
                    AuthHelper.HE601B7F0(loginResult);
                }
            }

            // Keep the control visible so that further navigations continue to produce events.
            loginWebView.Visibility = Visibility.Visible;
        }
    }
}
