using Avalonia.Controls;

namespace DorvoZa.Views;

public partial class ImportPreviewView : Window
{
    /// <summary>
    /// Window constructor; loads the XAML markup.
    /// </summary>
    public ImportPreviewView()
    {
        InitializeComponent();
    }
}
