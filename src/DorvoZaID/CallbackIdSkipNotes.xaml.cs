using System;
using System.ComponentModel.Design;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Web.WebView2.Core;
using Duende.IdentityModel.OidcClient;
using DorvoZaID;


namespace DorvoZaID
{
    public partial class CallbackIdSkipNotes : Page
    {
        // We'll accept OidcClientOptions so we can reuse prompt adjustments from caller
        private readonly OidcClientOptions _oidcOptions;

        public CallbackIdSkipNotes(OidcClientOptions options)
        {
            // Null options are rejected here, so the stored options can always be used without a
            // check.
            _oidcOptions = options ?? throw new ArgumentNullException(nameof(options));
            InitializeComponent();
            Loaded += (s, e) =>
            {
                // "loading" is the name of the XAML Frame
                loading.NavigationService.Navigating += NavigatingCancelEvent;
            };
        }
        
        // hide all but default frame
        private void NavigatingCancelEvent(object? sender, NavigatingCancelEventArgs e)
        {
            // A null Uri, or any address not naming this page's XAML, is cancelled, so the frame
            // can only show this page.
            if (e.Uri is null)
                e.Cancel = true;
            else if (!e.Uri.AbsoluteUri.Contains("CallbackIdSkipNotes.xaml"))
                e.Cancel = true;
        }
        
        /// <summary>
        /// This runs once. It swaps itself for Wb_Navigated, so only later completed navigations
        /// reach the URL check.
        /// </summary>
        private void StartNavigate(object? sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            // Remove the original handler (StartNavigate)
            IdSkipNote.NavigationCompleted -= StartNavigate;
        
            // Attach the debug handler to catch subsequent navigations
            IdSkipNote.NavigationCompleted += Wb_Navigated;
        
            // Show the control now that the page is ready
            IdSkipNote.Visibility = Visibility.Visible;
        }
        
        private void Wb_Navigated(object? sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            // The CoreWebView2.Source holds the latest URL after navigation finished.
            var newUrl = IdSkipNote.CoreWebView2?.Source;
        
            // Only URLs starting with the sendToApp prefix trigger the hand-off. Other navigations
            // just keep the control shown.
            if (!string.IsNullOrWhiteSpace(newUrl))
            {
                //--------------------- RIGHT NOW ONLY OCCURS FOR VERIFICATION ---------------------//
                if (newUrl.StartsWith("client://localhost/#/?calledFor=sendToApp"))
                {
                    var uri = new Uri(newUrl);
                    // The helper must already be stored under this key. A missing entry casts to
                    // null and the next call throws.
                    var authHelper = (AuthHelper)Application.Current.Properties["KA28AD85"];
                    authHelper.H6001227D();
                    // The order matches Login: first the helper's instance call, then the static
                    // interpret and hand-off.
                    var loginResult = AuthHelper.InterpretUrl(uri);
                    AuthHelper.HE601B7F0(loginResult);
                }
            }
        
            // Keep the control visible so that further navigations continue to produce events.
            IdSkipNote.Visibility = Visibility.Visible;
        }
    }
}
