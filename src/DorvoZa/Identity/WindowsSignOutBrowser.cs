using Duende.IdentityModel.OidcClient.Browser;
using System.Diagnostics;
using System.Net;

namespace DorvoZa.Identity;

/// <summary>
/// Sign-out browser: waits until the logout handle is signalled, then closes the browser and
/// reports success.
/// </summary>
public class WindowsSignOutBrowser : IBrowser
{
    public WindowsSignOutBrowser()
    {
    }

    /// <summary>
    /// Initiates the signout browser process and returns the result of the operation.
    /// </summary>
    /// <param name="options">
    /// Specifies the configuration and callback URL for the signout browser process.
    /// </param>
    /// <param name="cancellationToken">
    /// Token to monitor for request cancellation. The default value is None.
    /// </param>
    /// <returns>
    /// A <see cref="BrowserResult"/> object containing the browser's response and its success status.
    /// </returns>
    public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
    {
        await FacadeIOC.AuthenticationService.OpenBrowserAsync(options);

        Process.Start(new ProcessStartInfo(options.StartUrl)
        {
            UseShellExecute = true
        });

        // Waits off the calling thread until the logout handle is signalled or the token is cancelled.
        var signalledIndex = await Task.Run(() => WaitHandle.WaitAny(new WaitHandle[] { FacadeIOC.AuthenticationService!.LogoutWaitHandle, cancellationToken.WaitHandle }), CancellationToken.None);
        if (signalledIndex != 0) cancellationToken.ThrowIfCancellationRequested();

        await CloseSystemBrowserAsync();

        // Reuses the stored sign-in response; it must be non-null at logout or this throws.
        var responseData = WebUtility.UrlEncode(FacadeIOC.AuthenticationService.SigninResponse!.ReturnUrl);

        return new BrowserResult()
        {
            ResultType = BrowserResultType.Success,
            Response = $"{options.EndUrl}{responseData}"
        };
    }

    /// <summary>
    /// Closes the system browser and cleans up resources.
    /// </summary>
    /// <returns>
    /// A task that represents the asynchronous operation of closing the system browser.
    /// </returns>
    private Task CloseSystemBrowserAsync()
    {
        // Must be set before ProcessCloseAll so the close is treated as a sign-out.
        FacadeIOC.AuthenticationService!.ProcessCloseType = "signout";
        FacadeIOC.AuthenticationService.ProcessCloseAll();
        // Reset after waking so the next logout waits for a fresh signal.
        FacadeIOC.AuthenticationService.LogoutWaitHandle.Reset();

        // Fixed local listener address, unlike sign-in, which derives it from EndUrl.
        var browserRedirect = new HttpClient { BaseAddress = new Uri("http://localhost:8182") };
        browserRedirect.DefaultRequestHeaders.UserAgent.TryParseAdd("AC-identity-client");

        return browserRedirect.GetAsync(string.Empty);
    }
}
