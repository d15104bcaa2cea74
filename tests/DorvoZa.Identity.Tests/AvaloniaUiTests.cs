using System.Globalization;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Input.Platform;
using Avalonia.Interactivity;
using DalmeVio.Converters;
using DorvoZa.Identity.Api.Client;
using DorvoZa.Identity.Api.Client.Interfaces;
using DorvoZa.Identity.Api.Client.Models;
using DorvoZa.Identity.Desktop;
using DorvoZa.Services;
using NetSparkleUpdater;
using NetSparkleUpdater.Enums;

namespace DorvoZa.Identity.Tests;

/// <summary>
/// The Avalonia pieces. The converters and the clipboard service without any display; the login
/// window and the clipboard through a window on Avalonia's headless platform (no display either).
/// </summary>
public sealed class AvaloniaUiTests
{
    /// <summary>The headless platform's entry: a bare application, no theme.</summary>
    public static class HeadlessApp
    {
        public static AppBuilder BuildAvaloniaApp() =>
            AppBuilder.Configure<Application>().UseHeadless(new AvaloniaHeadlessPlatformOptions());
    }

    static readonly Lazy<HeadlessUnitTestSession> Session = new(() => HeadlessUnitTestSession.StartNew(typeof(HeadlessApp)));

    static Task OnUiThread(Func<Task> test) => Session.Value.Dispatch(test, CancellationToken.None);

    sealed class FakeApi(Func<string, string, ApiLoginResponse> answer) : IIdentityApiClient
    {
        public Task<ApiLoginResponse> LoginAsync(string username, string password) => Task.FromResult(answer(username, password));
    }

    static async Task<string?> SignIn(LoginWindow window, string user, string password)
    {
        window.FindControl<TextBox>("UsernameBox")!.Text = user;
        window.FindControl<TextBox>("PasswordBox")!.Text = password;
        window.Login_Click(window, new RoutedEventArgs());
        await Task.Yield();
        return window.FindControl<TextBlock>("StatusText")!.Text;
    }

    // ---- login window ----

    [Fact]
    public Task Login_window_signs_in_through_the_api_client_and_greets_the_user() => OnUiThread(async () =>
    {
        var api = new FakeApi((u, p) => p == "pw"
            ? new ApiLoginResponse { Success = true, User = new ApiUser { Username = u } }
            : new ApiLoginResponse { Error = new ApiError { Code = ErrorCodes.InvalidPassword, Message = "no" } });
        var window = new LoginWindow(api);

        Assert.Equal("Welcome, ana!", await SignIn(window, "ana", "pw"));
    });

    [Theory]
    [InlineData(ErrorCodes.UserNotFound, "User not found")]
    [InlineData(ErrorCodes.InvalidPassword, "Invalid password")]
    [InlineData(ErrorCodes.IdentityProviderMismatch, "Identity provider mismatch")]
    [InlineData("LOCKED", "Login failed: account locked")]
    public Task Login_errors_are_shown_by_code(string code, string shown) => OnUiThread(async () =>
    {
        var window = new LoginWindow(new FakeApi((_, _) => new ApiLoginResponse { Error = new ApiError { Code = code, Message = "account locked" } }));

        Assert.Equal(shown, await SignIn(window, "ana", "pw"));
    });

    [Fact]
    public Task Empty_fields_and_a_failing_client_are_reported_without_a_call_or_a_crash() => OnUiThread(async () =>
    {
        var calls = 0;
        var window = new LoginWindow(new FakeApi((_, _) => { calls++; throw new HttpRequestException("refused"); }));

        Assert.Equal("Please enter username and password", await SignIn(window, "ana", ""));
        Assert.Equal(0, calls);
        Assert.Equal("Connection error: refused", await SignIn(window, "ana", "pw"));
    });

    [Fact]
    public Task Modal_login_window_refuses_to_close_until_a_login_succeeds() => OnUiThread(async () =>
    {
        var succeeded = new TaskCompletionSource<bool>();
        var window = new LoginWindow(
            new FakeApi((_, p) => new ApiLoginResponse { Success = p == "pw", Error = new ApiError { Code = ErrorCodes.InvalidPassword } }),
            preventClose: true,
            succeeded);
        window.Show();

        await SignIn(window, "ana", "bad");
        window.Close();
        Assert.True(window.IsVisible);
        Assert.False(succeeded.Task.IsCompleted);

        await SignIn(window, "ana", "pw");
        Assert.True(await succeeded.Task);
        window.Close();
        Assert.False(window.IsVisible);
    });

    // ---- clipboard ----

    [Fact]
    public async Task Clipboard_share_without_an_owner_or_a_desktop_main_window_returns_false()
    {
        Assert.False(await ClipboardShareService.TrySetTextAsync(null, "text"));
    }

    [Fact]
    public Task Clipboard_share_puts_the_text_on_the_owner_windows_clipboard() => OnUiThread(async () =>
    {
        var box = new TextBox();
        var window = new Window { Content = box };
        window.Show();

        Assert.True(await ClipboardShareService.TrySetTextAsync(box, "shared link"));
        Assert.Equal("shared link", await window.Clipboard!.TryGetTextAsync());
        window.Close();
    });

    // ---- update-channel converters ----

    [Fact]
    public void Channel_converter_checks_the_radio_of_the_current_channel_and_gives_it_back()
    {
        var c = new ChannelConverter();

        Assert.Equal(true, c.Convert(ReleaseChannel.Beta, typeof(bool), ReleaseChannel.Beta, CultureInfo.InvariantCulture));
        Assert.Equal(false, c.Convert(ReleaseChannel.Dev, typeof(bool), ReleaseChannel.Beta, CultureInfo.InvariantCulture));
        Assert.Equal(ReleaseChannel.Canary, c.ConvertBack(true, typeof(ReleaseChannel), ReleaseChannel.Canary, CultureInfo.InvariantCulture));
        Assert.Null(c.ConvertBack(false, typeof(ReleaseChannel), ReleaseChannel.Canary, CultureInfo.InvariantCulture));
    }

    [Fact]
    public void Sparkle_channel_converter_matches_only_a_followed_channel_and_gives_back_its_name()
    {
        var c = new SparkleUpdaterChannelConverter();
        object Convert(object? value) => c.Convert(value, typeof(bool), ReleaseChannel.Dev, CultureInfo.InvariantCulture);

        Assert.Equal(true, Convert(new UpdateChannel { Name = "Dev", UseChannel = true }));
        Assert.Equal(false, Convert(new UpdateChannel { Name = "Dev", UseChannel = false }));
        Assert.Equal(false, Convert(new UpdateChannel { Name = "Beta", UseChannel = true }));
        Assert.Equal(false, Convert("Dev"));
        Assert.Throws<ArgumentException>(() => Convert(new UpdateChannel { Name = "Nightly", UseChannel = true }));

        Assert.Equal("Dev", c.ConvertBack(true, typeof(string), ReleaseChannel.Dev, CultureInfo.InvariantCulture));
        Assert.Equal(false, c.ConvertBack(false, typeof(string), ReleaseChannel.Dev, CultureInfo.InvariantCulture));
    }
}
