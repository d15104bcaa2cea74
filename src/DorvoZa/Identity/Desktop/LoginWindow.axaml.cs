using Avalonia.Controls;
using System.Threading.Tasks;

namespace DorvoZa.Identity.Desktop
{
    public partial class LoginWindow : Window
    {
        /// <summary>
        /// Stays false after the parameterless constructor, so that window cancels every close
        /// request until a login succeeds.
        /// </summary>
        private bool _allowClose;
        private readonly TaskCompletionSource<bool>? _onLoginSucceeded;

        public LoginWindow()
        {
            InitializeComponent();
        }

        public LoginWindow(bool preventClose, TaskCompletionSource<bool>? onLoginSucceeded)
        {
            _onLoginSucceeded = onLoginSucceeded;
            InitializeComponent();
            _allowClose = !preventClose;
        }

        protected override void OnClosing(WindowClosingEventArgs e)
        {
            // NavigateToRegister shows this window again instead of closing it while closing is disallowed.
            if (!_allowClose)
            {
                e.Cancel = true;
                return;
            }

            base.OnClosing(e);
        }

        public void NavigateToRegister()
        {
            // Hidden rather than closed so it can reappear after a registration or while closing is
            // disallowed; otherwise it is closed below.
            this.Hide();
            var registerWindow = new RegisterWindow();
            registerWindow.Closed += (s, e) =>
            {
                if (registerWindow.IsRegistered || !_allowClose)
                {
                    this.Show();
                }
                else
                {
                    this.Close();
                }
            };
            registerWindow.Show();
        }
    }
}
