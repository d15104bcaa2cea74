/*
 * Implements the OIDC client's browser step by launching the user's default browser in app mode on
 * the sign-in start URL, with a dedicated user-data directory and a per-environment profile
 * folder. It only starts the process and then reports success at once, with the end URL as the
 * response, without reading any callback from the browser.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using DorvoZa.Identity.Models;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;
using Microsoft.Extensions.Logging;

namespace DorvoZa.Identity.Services;

[SuppressMessage("Interoperability", "CA1416:Validate platform compatibility", Justification = "<Pending>")]
[SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "<Pending>")]
public class ChromiumAppSSOBrowser(string headlessProfilePath, ILogger logger) : IBrowser
{
    private readonly string headlessProfilePath = headlessProfilePath;

    public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
    {
        // With no end URL in the options, this custom-scheme URL becomes the response reported on
        // success.
        var endUrl = options.EndUrl ?? "DorvoZa://endsignin";
        List<string> edgeArgs =
        [
            $"--user-data-dir={this.headlessProfilePath}",
            $"--profile-directory={ProfileName()}",
            $"--no-first-run",
            $"--no-default-browser-check",
            $"--app={options.StartUrl}"
        ];

        var psi = new ProcessStartInfo
        {
            FileName = SSOUtils.Browser(),
            UseShellExecute = false,
            CreateNoWindow = false,
        };
        // ArgumentList passes each string as its own argument, so a profile path with spaces needs
        // no manual quoting.
        foreach (var arg in edgeArgs)
            psi.ArgumentList.Add(arg);

        try
        {
            // Disposing releases only the Process handle, not the browser, which keeps running
            // after this method returns.
            using var p = Process.Start(psi);
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Error starting browser.");
            // A failed launch, such as an executable that cannot be found, is logged and reported
            // as an unknown error carrying the exception message.
            return new BrowserResult { ResultType = BrowserResultType.UnknownError, Error = ex.Message };
        }
        await Task.Delay(0, cancellationToken);
        return new BrowserResult { ResultType = BrowserResultType.Success, Response = endUrl };
    }

    private static string ProfileName()
    {
        // The folder name depends on the environment and the current app; environment "dev" gives
        // "dev-DorvoZa-sso-headless", or "dev-dorvoza-sso-headless" when the app is dorvoza.
        string headlessProfilePath = $"{App.DorvoZaEnvironment}-DorvoZa-sso-headless";
        if (string.Equals(FilesystemUtils.CurrentApp, "dorvoza", StringComparison.OrdinalIgnoreCase))
            headlessProfilePath = $"{App.DorvoZaEnvironment}-dorvoza-sso-headless";
        return headlessProfilePath;
    }

}
