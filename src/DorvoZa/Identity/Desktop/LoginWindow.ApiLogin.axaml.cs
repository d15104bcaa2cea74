/*
 * Adds an API-backed login to LoginWindow. It provides a constructor that takes the identity API
 * client and the close-prevention options, and a click handler that checks the two text boxes,
 * calls the client and reports the outcome in the StatusText block. On success the handler sets
 * _allowClose, so the OnClosing override stops cancelling close requests. It also completes the
 * optional TaskCompletionSource so that code awaiting it learns the login succeeded. The window
 * itself stays open. Failures and thrown exceptions only change the status text and its colour.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using DorvoZa.Identity.Api.Client;
using DorvoZa.Identity.Api.Client.Interfaces;
using DorvoZa.Identity.Api.Client.Models;
using System;

namespace DorvoZa.Identity.Desktop;

public partial class LoginWindow : Window
{
    private readonly IIdentityApiClient _apiClient;

    /// <summary>
    /// Chains to the two-argument constructor first, which stores the completion source, builds the
    /// UI and sets _allowClose to the opposite of preventClose; the client is assigned afterwards.
    /// With the default arguments, closing is allowed and nothing is notified.
    /// </summary>
    public LoginWindow(IIdentityApiClient apiClient, bool preventClose = false, TaskCompletionSource<bool>? onLoginSucceeded = null)
        : this(preventClose, onLoginSucceeded)
    {
        _apiClient = apiClient;
    }

    public async void Login_Click(object sender, RoutedEventArgs e)
    {
        var username = this.FindControl<TextBox>("UsernameBox")?.Text;
        var password = this.FindControl<TextBox>("PasswordBox")?.Text;

        if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
        {
            var statusText = this.FindControl<TextBlock>("StatusText");
            statusText!.Text = "Please enter username and password";
            statusText.Foreground = new Avalonia.Media.SolidColorBrush(Avalonia.Media.Color.FromRgb(200, 0, 0));
            return;
        }

        try
        {
            // Any exception thrown inside this try, such as a network failure during the call, is
            // caught below and shown as a connection error rather than leaving this async void
            // handler.
            var result = await _apiClient.LoginAsync(username, password);

            // On failure, the switch after this block maps UserNotFound, InvalidPassword and
            // IdentityProviderMismatch to fixed texts and appends the error's own message for any
            // other code.
            if (result.Success)
            {
                // Login successful - show status message only, don't close the window
                var statusText = this.FindControl<TextBlock>("StatusText");
                statusText!.Text = $"Welcome, {result.User?.Username}!";
                statusText.Foreground = new Avalonia.Media.SolidColorBrush(Avalonia.Media.Color.FromRgb(0, 150, 0));
                // OnClosing cancels every close while this is false, so a window opened with
                // preventClose can be closed only once this line has run.
                _allowClose = true;
                // TrySetResult does nothing on a source that is already completed, so a second
                // successful login does not throw; with no source passed, nobody is notified.
                _onLoginSucceeded?.TrySetResult(true);
                return;
            }

            // Login failed - show error message
            var errorMessage = result.Error?.Code switch
            {
                Api.Client.ErrorCodes.UserNotFound => "User not found",
                Api.Client.ErrorCodes.InvalidPassword => "Invalid password",
                Api.Client.ErrorCodes.IdentityProviderMismatch => "Identity provider mismatch",
                _ => "Login failed: " + result.Error!.Message
            };

            var statusTextError = this.FindControl<TextBlock>("StatusText");
            statusTextError!.Text = errorMessage;
            statusTextError.Foreground = new Avalonia.Media.SolidColorBrush(Avalonia.Media.Color.FromRgb(200, 0, 0));
        }
        catch (Exception ex)
        {
            var statusText = this.FindControl<TextBlock>("StatusText");
            statusText!.Text = $"Connection error: {ex.Message}";
            statusText.Foreground = new Avalonia.Media.SolidColorBrush(Avalonia.Media.Color.FromRgb(200, 0, 0));
        }
    }
}
