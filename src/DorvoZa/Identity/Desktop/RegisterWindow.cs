using Avalonia.Controls;

namespace DorvoZa.Identity.Desktop;

/// <summary>
/// The registration window the login window hands over to; <see cref="IsRegistered"/> tells it, once
/// this window is closed, whether to come back.
/// </summary>
public class RegisterWindow : Window
{
    public bool IsRegistered { get; set; }
}
