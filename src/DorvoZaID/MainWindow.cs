using System.Windows;

namespace DorvoZaID
{
    /// <summary>
    /// The window the wizard opens once sign-in is through (kept in Application.Current.Properties["AB7CA295"]).
    /// </summary>
    public class MainWindow : Window
    {
        public MainWindow()
        {
            Title = "macro·tuner";
        }
    }
}
