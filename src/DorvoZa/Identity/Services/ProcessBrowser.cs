/*
 * Opens the OIDC authorize URL with the system's default handler and turns the loopback callback
 * into the response string that OidcClient parses. The started process only launches the page, and
 * the result comes from OidcLoopbackHandler receiving the redirect.
 */
using System.Diagnostics;
using Duende.IdentityModel.OidcClient.Browser;

namespace DorvoZa.Identity.Services;

public class ProcessBrowser : IBrowser
{
    private readonly OidcLoopbackHandler _loopback;
    private readonly SettingsService _settingsService;

    public ProcessBrowser(OidcLoopbackHandler loopback, SettingsService settingsService)
    {
        _loopback = loopback;
        _settingsService = settingsService;
    }

    public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
    {
        var startProcessInfo = new ProcessStartInfo
        {
            FileName = options.StartUrl,
            UseShellExecute = true
        };

        // Autofill email from settings if we have one
        if (!string.IsNullOrEmpty(_settingsService.Config.AdminEmail))
        {
            // The URL is joined with '&' because the authorize URL already has a query string, and
            // escaping keeps characters like '@' and '+' inside one login_hint value.
            startProcessInfo.FileName = $"{options.StartUrl}&login_hint={System.Uri.EscapeDataString(_settingsService.Config.AdminEmail)}";
        }

        using (var proc = Process.Start(startProcessInfo))
        {
            // Intercept the `code` via local listener
            var responseData = await _loopback.WaitForCallbackAsync(cancellationToken);
            
            return new BrowserResult
            {
                ResultType = BrowserResultType.Success,
                Response = responseData.Select(r => $"{r.Key}={r.Value}").Aggregate((a, b) => $"{a}&{b}")
            };
        }
    }
}
