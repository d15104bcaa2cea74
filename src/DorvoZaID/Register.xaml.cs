/*
 * Handles the account creation page. CreateBtn_Click checks that all five fields are filled, posts
 * them as JSON to the account API's kcregister endpoint, and shows the result in errorText or
 * successText. While the request runs, the create button is disabled and greyed; it is restored
 * whether the request throws or a response arrives. AttemptBackToLoginWindow opens the login
 * window through AuthHelper, then CloseAllLoginWizzWindows closes the main window and the numbered
 * wizard windows, using shared entries in Application.Current.Properties.
 */
using System;
using System.Linq;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Net.Http;
using System.Text;
using System.Windows.Media;

namespace DorvoZaID
{
    public partial class Register : Page
    {
        public Register() { InitializeComponent(); }

        private async void CreateBtn_Click(object sender, RoutedEventArgs e)
        {
            var username = this.usernameTextBox.Text?.Trim();
            var firstname = this.firstNameTextBox.Text?.Trim();
            var lastname = this.lastNameTextBox.Text?.Trim();
            var email = this.emailTextBox.Text?.Trim();
            var password = this.passwordBox.Password;

            // The text fields are trimmed first, so an entry of only spaces counts as empty. The
            // password is not trimmed, but a password made only of whitespace is still rejected.
            if (string.IsNullOrWhiteSpace(username) || string.IsNullOrWhiteSpace(firstname) ||
                string.IsNullOrWhiteSpace(lastname) || string.IsNullOrWhiteSpace(email) ||
                string.IsNullOrWhiteSpace(password))
            {
                MessageBox.Show("Please fill username, firstname, lastname, email and password.", "macro·tuner Login", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            
            // Earlier messages are cleared only after validation passes, so a rejected submission
            // leaves the previous result on screen.
            errorText.Text = ""; 
            successText.Text = "";

            // Disable button to prevent double clicks
            createBtn.IsEnabled = false;

            // force a UI change
            createBtn.Foreground = new SolidColorBrush(Color.FromRgb(108, 108, 108));
            createBtn.Content = "Creating...";

            // 1) Attempt to create the account
            using var http = new HttpClient() { BaseAddress = new Uri("http://host.docker.internal:8083") };
            // The anonymous object's property names become the JSON keys unchanged, e.g.
            // {"username":...,"email":...,"password":...,"firstname":...,"lastname":...}.
            var content = new StringContent(JsonSerializer.Serialize(new { username, email, password, firstname, lastname }), Encoding.UTF8, "application/json");
            HttpResponseMessage resp;
            try
            {
                resp = await http.PostAsync("/account/kcregister", content);
            }
            catch (Exception ex)
            {
                // Re-enable and inform user
                createBtn.IsEnabled = true;
                createBtn.Content = "Create Account";
                createBtn.Foreground = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                
                MessageBox.Show("Cannot connect to account API: " + ex.Message, "macro·tuner Login", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Reset UI
            createBtn.IsEnabled = true;
            createBtn.Content = "Create Account";
            createBtn.Foreground = new SolidColorBrush(Color.FromRgb(255, 255, 255));

            if (!resp.IsSuccessStatusCode)
            {
                // On a non-success status the raw response body is shown next to the status code,
                // so server error text reaches the user as is.
                var text = await resp.Content.ReadAsStringAsync();
                errorText.Text = $"Create failed: {resp.StatusCode} {text}";
                return;
            }
            else
            {
                successText.Text = "Account successfully created. To use the macro, a login is required. Once navigated to new page, it'll start your login. Please click the same button again to proceed.";
            }
        }

        private void AttemptBackToLoginWindow(object sender, RoutedEventArgs e)
        {
            AuthHelper.OpenLoginWindow();
            CloseAllLoginWizzWindows();
        }

        // triggered for efficiency
        // if web page is closed to quickly for example
        private void CloseAllLoginWizzWindows()
        {
            Application.Current.Properties["DF310FF1"] = false;
            // Each id selects one window. 61234 closes the MainWindow stored under "AB7CA295". Any
            // other id n picks the window whose ToString equals DorvoZaID.Wizz followed by n -
            // 61230, so 61235 gives DorvoZaID.Wizz5 and 61237 gives DorvoZaID.Wizz7.
            int[] arrayOfIds = new int[] { 61234, 61235, 61236, 61237}; 

            foreach (int port in arrayOfIds)
            {
                try
                {
                    if (port == 61234)
                    {
                        var mainwindow = (MainWindow)Application.Current.Properties["AB7CA295"];
                        mainwindow.Close();
                    }
                    else
                    {
                        var matchWindowToClose = System.Windows.Application.Current.Windows.OfType<Window>()
                            .SingleOrDefault(w => w.ToString() == $"DorvoZaID.Wizz{port - 61230}");
                        matchWindowToClose?.Close();
                    }
                }
                catch
                {
                    // Any failure skips only the current id, so the remaining windows are still
                    // closed. Examples are a missing property, a failed cast, or SingleOrDefault
                    // finding more than one match.
                    continue;
                }
            }
        }
    }
}
