using Duende.IdentityModel.OidcClient.Browser;
using System.Diagnostics;
using System.Net;
using System.Runtime.InteropServices;

namespace DorvoZa.Identity;

/// <summary>
/// Interactive login browser: it returns after the authentication service signals that sign-in
/// finished, or when the operation is cancelled or times out.
/// </summary>
public class CrossPlatformSignInBrowser : IBrowser
{
    public CrossPlatformSignInBrowser()
    {
    }

    /// <summary>
    /// Prepares and processes the authentication flow by interacting with the operating system
    /// or platform-specific mechanisms.
    /// </summary>
    /// <param name="options">
    /// Describes the start URL and expected callback URL for the authentication operation.
    /// </param>
    /// <param name="cancellationToken">
    /// A token used to propagate cancellation notifications for the operation.
    /// </param>
    /// <returns>
    /// A <see cref="BrowserResult"/> instance representing the result of the authentication request.
    /// </returns>
    public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
    {
        // The service is told about the flow before the browser opens, so it is ready to handle
        // the callback.
        await FacadeIOC.AuthenticationService.OpenBrowserAsync(options);

        // UseShellExecute lets the operating system open the URL in the default browser.
        Process.Start(new ProcessStartInfo(options.StartUrl)
        {
            UseShellExecute = true
        });

        // Waits off the calling thread until sign-in completes, the cancellation token is signalled
        // or the browser timeout passes.
        var signaledIndex = await Task.Run(() => WaitHandle.WaitAny(new WaitHandle[]
        {
            FacadeIOC.AuthenticationService!.SigninWaitHandle,
            cancellationToken.WaitHandle
        }, options.Timeout));
        if (signaledIndex == WaitHandle.WaitTimeout)
        {
            return new BrowserResult() { ResultType = BrowserResultType.Timeout };
        }
        if (signaledIndex != 0)
        {
            return new BrowserResult() { ResultType = BrowserResultType.UserCancel };
        }

        var listenerRedirectUri = new Uri(options.EndUrl);
        // Drops query and fragment, keeping only scheme, host and path of the callback.
        var listenerRedirectString = listenerRedirectUri.GetLeftPart(UriPartial.Path);

        await CloseSystemBrowserAsync(listenerRedirectString);

        // ReturnUrl is appended as the query after the callback path to form the
        // response handed to OidcClient.
        var responseData = FacadeIOC.AuthenticationService.SigninResponse!.ReturnUrl.TrimStart('?');

        return new BrowserResult()
        {
            ResultType = BrowserResultType.Success,
            Response = $"{listenerRedirectString}?{responseData}"
        };
    }

    /// <summary>
    /// Closes the system browser and performs necessary cleanup operations
    /// after authentication or login process is completed.
    /// </summary>
    /// <param name="listenerRedirectString">
    /// A string representing the URI where the native platform listener should be redirected
    /// following the closing of the system browser.
    /// </param>
    /// <returns>
    /// A task that represents the asynchronous cleanup operation.
    /// </returns>
    private Task CloseSystemBrowserAsync(string listenerRedirectString)
    {
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            // Closing browser processes is attempted on Windows only.
            FacadeIOC.AuthenticationService!.ProcessCloseAll();
        }

        // Signalling the logout handle here releases any sign-out flow waiting on it.
        FacadeIOC.AuthenticationService!.LogoutWaitHandle.Set();

        var browserRedirect = new HttpClient { BaseAddress = new Uri(listenerRedirectString) };
        browserRedirect.DefaultRequestHeaders.UserAgent.TryParseAdd("AC-identity-client");

        // Hits the callback listener with an empty GET; the returned task is awaited by the
        // caller.
        return browserRedirect.GetAsync(string.Empty);
    }
}
