using Avalonia.Controls;

namespace DorvoZaViewer.Views;

public partial class ImportPreviewView : Window
{
    /// <summary>
    /// Window constructor; loads the XAML for this window.
    /// </summary>
    public ImportPreviewView()
    {
        InitializeComponent();
    }
}
