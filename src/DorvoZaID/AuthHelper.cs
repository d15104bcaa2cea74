using System;
using System.Collections.Generic;
using System.Windows;
using Duende.IdentityModel.OidcClient;

namespace DorvoZaID
{
    /// <summary>
    /// Sign-in glue shared by the wizard pages. The app keeps one instance in
    /// Application.Current.Properties["KA28AD85"]; it owns the login windows it opened.
    /// The web pages end on "client://localhost/#/?calledFor=...&amp;..." URLs, which
    /// <see cref="InterpretUrl"/> reads and <see cref="HE601B7F0"/> acts on.
    /// </summary>
    public class AuthHelper
    {
        private readonly OidcClientOptions _options;
        private readonly List<Window> _loginWindows = new List<Window>();

        public AuthHelper(OidcClientOptions options)
        {
            _options = options ?? throw new ArgumentNullException(nameof(options));
        }

        /// <summary>
        /// Closes the login windows this helper opened, and with them their pages' callbacks.
        /// </summary>
        public void H6001227D()
        {
            foreach (var window in _loginWindows.ToArray())
                window.Close();
            _loginWindows.Clear();
        }

        /// <summary>
        /// Opens a login window with the <see cref="Login"/> page on the helper's OIDC options.
        /// </summary>
        public static void OpenLoginWindow()
        {
            var helper = (AuthHelper)Application.Current.Properties["KA28AD85"];
            var window = new Window
            {
                Title = "macro·tuner Login",
                Width = 480,
                Height = 720,
                Content = new Login(helper._options),
            };
            window.Closed += (s, e) => helper._loginWindows.Remove(window);
            helper._loginWindows.Add(window);
            window.Show();
        }

        /// <summary>
        /// The parameters the web page put after "#/?" (or after "?") in the URL, unescaped.
        /// </summary>
        public static IReadOnlyDictionary<string, string> InterpretUrl(Uri uri)
        {
            var query = uri.Fragment.Length > 0 ? uri.Fragment : uri.Query;
            var start = query.IndexOf('?');
            var result = new Dictionary<string, string>(StringComparer.Ordinal);
            if (start < 0)
                return result;

            foreach (var pair in query.Substring(start + 1).Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = pair.Split('=', 2);
                result[Uri.UnescapeDataString(parts[0])] = parts.Length > 1 ? Uri.UnescapeDataString(parts[1].Replace('+', ' ')) : "";
            }
            return result;
        }

        /// <summary>
        /// Decides where the wizard goes with what the web page sent: an error is shown and the login
        /// window opens again; otherwise the main window opens.
        /// </summary>
        public static void HE601B7F0(IReadOnlyDictionary<string, string> loginResult)
        {
            if (loginResult.TryGetValue("error", out var error))
            {
                loginResult.TryGetValue("error_description", out var description);
                MessageBox.Show($"{error} {description}".Trim(), "macro·tuner Login", MessageBoxButton.OK, MessageBoxImage.Warning);
                OpenLoginWindow();
                return;
            }

            var mainWindow = new MainWindow();
            Application.Current.Properties["AB7CA295"] = mainWindow;
            Application.Current.MainWindow = mainWindow;
            mainWindow.Show();
        }
    }
}
