using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

using Duende.IdentityModel.OidcClient.Browser;

namespace DorvoZa.Identity.Browser;

internal class SystemBrowser : IBrowser
{
    public Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
    {
        // this browser submits the authentication request to the user's default browser, no UI is used
        ProcessStartInfo browser = new ProcessStartInfo(options.StartUrl);
        // Shell execute makes the OS open the URL in the default browser.
        browser.UseShellExecute = true;
        Process.Start(browser);

        // Returns without waiting; the redirect is read by the local listener.
        return Task.FromResult<BrowserResult>(new() { ResultType = BrowserResultType.UserCancel });
    }
}
