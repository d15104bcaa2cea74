using Avalonia.Controls;

namespace DorvoZaViewer.Views;

public partial class ImportPreviewView : Window
{
    /// <summary>
    /// Window constructor only; no XAML is loaded here.
    /// </summary>
    public ImportPreviewView()
    {
    }
}
