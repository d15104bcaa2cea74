/*
 * Supplies an OidcClient browser that refuses interactive sign-in, so any login flow needing a
 * browser window fails at once.
 */
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;
using Duende.IdentityModel.Client;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;

namespace SYSAFEN.Identity.Authentication;

public class NoOpBrowser : IBrowser
{
    public Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
    {
        // The method is not async, so the exception is thrown directly from the call rather than
        // through a faulted task.
        throw new InvalidOperationException("Browser flow is not supported on this platform.");
    }
}
