using System;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace DorvoZaID
{
    public partial class WizardResetEmail : Page
    {
        public WizardResetEmail()
        {
            InitializeComponent();
            // Focus is set at construction so typing goes straight to the email box.
            txtEmail.Focus();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            NavigateBack();
        }

        // allow dragging window by the wizards main window
        private void BorderMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove is only valid while the left button is down, so other buttons are ignored.
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
                Window.GetWindow(this)?.DragMove();
        }
        
        private void OnEmailKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                // Enter is marked handled and sent through the same path as a click, with btnSend
                // as sender, so the Send/Close check still applies.
                e.Handled = true;
                OnSendClicked(btnSend, e);
                return;
            }
        }

        // This event-handler handles single button
        // Behaviors intention varies based on the button-content
        // If send, backend API is called.
        // If close, the login browser is re-opened and the wizard closes.
        private async void OnSendClicked(object sender, RoutedEventArgs e)
        {
            // get procedure (button content)
            var button = sender as System.Windows.Controls.Button;
            // The button text picks the action. The finally block below sets it to "Close" after
            // any request attempt, so a second press reopens login instead of resending.
            var proc = button!.Content?.ToString() ?? "";
            
            var email = txtEmail.Text?.Trim() ?? "";
            txtMsg.Text = "";
            
            // This check only requires an '@'. It runs before the Close branch, so Close also
            // needs such an email.
            if (string.IsNullOrWhiteSpace(email) || !email.Contains("@"))
            {
                txtMsg.Text = "Please enter a valid email.";
                return;
            }
            
            // if procedure close, browser should be re-opened and then window should close
            if(proc == "Close")
            {
                // The login window opens before the wizard window is closed.
                AuthHelper.OpenLoginWindow(); // browser
                (Window.GetWindow(this))?.Close(); // wizard
                return;
            }
            
            // 30 illegal emails (returns true (by default)) -> 5 minutes
            // 30 legal emails -> 10 minutes (moves even if realm disabled reset flow)

            btnSend.IsEnabled = false;

            // force a UI change
            txtMsg.Text = "Sending...";
            txtMsg.Foreground = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromRgb(108, 108, 108));

            // This uses the same base address as account creation.
            using var http = new HttpClient() { BaseAddress = new Uri("http://host.docker.internal:8083") };
            var content = new StringContent(JsonSerializer.Serialize(new { email }), Encoding.UTF8, "application/json");

            try
            {
                var resp = await http.PostAsync("/account/kcresetlink", content);
                var body = await resp.Content.ReadAsStringAsync();

                txtMsg.Foreground = new System.Windows.Media.SolidColorBrush(
                                System.Windows.Media.Color.FromRgb(0, 0, 0));
                
                btnSend.IsEnabled = true;
                
                // 503 is detected by status code. 425 and 429 are detected only by the text "HTTP
                // error 4xx" in the body, whatever the status.
                if(resp.StatusCode == System.Net.HttpStatusCode.ServiceUnavailable)
                {
                    txtMsg.Text = $"{(int)resp.StatusCode} {resp.ReasonPhrase}";
                    return;
                }
                
                if(body.Contains("HTTP error 425")){
                    txtMsg.Text = "HTTP error 425, too early";
                    return;
                }
                
                if(body.Contains("HTTP error 429")){
                    txtMsg.Text = "HTTP error 429, too many requests";
                    txtMsg.Text += $"\nBody: {body}";
                    return;
                }

                // White text is used only for the generic status line. The branches above keep it
                // black.
                txtMsg.Foreground = new System.Windows.Media.SolidColorBrush(
                                System.Windows.Media.Color.FromRgb(255, 255, 255));

                txtMsg.Text = $"Status: {resp.StatusCode}\nBody: {body}";
                if (resp.IsSuccessStatusCode)
                {
                    // The button stays disabled after success, while finally still changes its
                    // text to "Close".
                    btnSend.IsEnabled = false; // prevent spam
                    txtMsg.FontSize = 13;
                }
            }
            catch (Exception ex)
            {
                btnSend.IsEnabled = true;
                txtMsg.Text = "Request failed: " + ex.Message;
            }
            finally
            {
                // This runs on every path past validation, including early returns and exceptions.
                btnSend.Content = "Close";
            }
        }

        // Helper: navigate back to previous NavigationService or MainWindow
        private void NavigateBack()
        {
            // Try to find parent NavigationService
            try
            {
                // GoBack is used only when history exists. Otherwise the main window's content is
                // cleared.
                var parent = NavigationService.GetNavigationService(this);
                if (parent != null && parent.CanGoBack)
                {
                    parent.GoBack();
                    return;
                }
            }
            catch { /* ignore */ }

            // fallback: clear MainWindow content if present
            if (Application.Current.MainWindow != null)
                Application.Current.MainWindow.Content = null;
        }
    }
}
