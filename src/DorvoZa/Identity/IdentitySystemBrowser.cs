/*
 * Receives a sign-in's browser redirect on a one-shot loopback listener and hands its query string
 * to the caller. Callers follow a set order: StartAsync sets RedirectUri and starts listening,
 * OpenAsync launches the URL and waits for the first request, and CompleteAsync passes the
 * caller's verdict. The held request then finishes its page, and DisposeAsync stops the server.
 * Three completion sources link the request handler and the caller: the redirect URI, the verdict,
 * and a signal that the response is written. The page comes from embedded resources built once per
 * process, plus a per-instance script nonce.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace DorvoZa.Identity;

// Owns only its one-use URI registration. Starting, accepting, completion,
// and close are the sole user-touch signal; launch is deliberately excluded.
internal sealed partial class IdentitySystemBrowser : IAsyncDisposable
{
    private readonly int port;
    private readonly IdentityJourney? journey;
    private WebApplication? app;
    /// <summary>
    /// Continuations run asynchronously, so setting a result from the request handler does not run
    /// the waiting caller's code inline on the request thread.
    /// </summary>
    private readonly TaskCompletionSource<string?> completion = new(
        TaskCreationOptions.RunContinuationsAsynchronously);
    private readonly TaskCompletionSource<bool> result = new(
        TaskCreationOptions.RunContinuationsAsynchronously);
    private readonly TaskCompletionSource responseWritten = new(
        TaskCreationOptions.RunContinuationsAsynchronously);
    /// <summary>
    /// 24 random bytes become a 32-character base64 value, placed in the page and in the closing
    /// script tag's nonce attribute.
    /// </summary>
    private readonly string pageNonce = Convert.ToBase64String(RandomNumberGenerator.GetBytes(24));
    private static readonly Lazy<string> pagePresentation = new(LoadPagePresentation);
    /// <summary>
    /// Set from 0 to 1 by the first request only, via Interlocked.
    /// </summary>
    private int consumed;

    public IdentitySystemBrowser(int port, IdentityJourney? journey = null)
    {
        this.port = port;
        this.journey = journey;
        RedirectUri = "";
    }

    public string RedirectUri { get; private set; }

    public async Task StartAsync(CancellationToken cancel)
    {
        // Logging providers are cleared and a null logger factory is registered, so the listener
        // writes no logs.
        var builder = WebApplication.CreateSlimBuilder();
        builder.Logging.ClearProviders();
        builder.Services.AddSingleton<ILoggerFactory>(NullLoggerFactory.Instance);
        builder.WebHost
            .UseUrls($"http://127.0.0.1:{port}/");
        builder.WebHost.ConfigureKestrel(ConfigureListener);
        // Must be set before any request arrives, because the handler prefixes it to the received
        // query string.
        RedirectUri = $"http://127.0.0.1:{port}/";
        app = builder.Build();
        // A terminal handler answers every path and method, so any request counts as the redirect.
        app.Run(HandleReturnAsync);
        await app.StartAsync(cancel);
    }

    // Launch and consent are intentionally outside the bounded browser phase.
    // The browser-owned page times out only after redirect delivery has begun.
    public async Task<string?> OpenAsync(string url, CancellationToken cancel)
    {
        // Shell execution opens the URL with the system's default handler. Disposing the Process
        // object does not close the browser.
        using var p = new Process { StartInfo = { FileName = url, UseShellExecute = true } };
        p.Start();
        journey?.BrowserOpened();
        using var bounded = CancellationTokenSource.CreateLinkedTokenSource(cancel);
        // Returns RedirectUri followed by the redirect's query string, beginning with "?".
        return await completion.Task.WaitAsync(bounded.Token);
    }

    /// <summary>
    /// Only the first verdict counts. The wait for the page to be written throws TimeoutException
    /// after five seconds.
    /// </summary>
    internal async Task CompleteAsync(bool verified)
    {
        result.TrySetResult(verified);
        await responseWritten.Task.WaitAsync(TimeSpan.FromSeconds(5));
    }

    private void ConfigureListener(KestrelServerOptions kestrel)
    {
        kestrel.AddServerHeader = false;
        // The callback route is exclusively loopback IPv4. No wildcard,
        // ephemeral, or name-based listener is created for identity delivery.
        kestrel.Listen(IPAddress.Loopback, port);
    }

    /// <summary>
    /// Required resources: a missing one throws InvalidDataException.
    /// </summary>
    private static string ReadPageResource(string name)
    {
        using var resource = typeof(IdentitySystemBrowser).Assembly
            .GetManifestResourceStream("DorvoZa.Identity.BrowserReturn." + name)
            ?? throw new InvalidDataException("Browser presentation resource missing.");
        using var reader = new StreamReader(resource);
        return reader.ReadToEnd();
    }

    private static string PageResourceUri(string name, string mediaType)
    {
        // Fonts and logo are optional: without one, an empty inline resource leaves the browser's
        // own font and no logo.
        using var resource = typeof(IdentitySystemBrowser).Assembly
            .GetManifestResourceStream("DorvoZa.Identity.BrowserReturn." + name);
        // Yields a data URI with an empty payload.
        if (resource is null) return "data:" + mediaType + ";base64,";
        using var bytes = new MemoryStream();
        resource.CopyTo(bytes);
        return "data:" + mediaType + ";base64," + Convert.ToBase64String(bytes.ToArray());
    }

    /// <summary>
    /// Fonts and logo are inlined as data URIs, so the page sends no further requests to this
    /// listener, where any later request would get the failure page. The title selector is renamed
    /// to match this page's element.
    /// </summary>
    private static string LoadPagePresentation()
    {
        string theme = ReadPageResource("theme.css")
            .Replace("../fonts/InterVariable.woff2",
                PageResourceUri("InterVariable.woff2", "font/woff2"), StringComparison.Ordinal)
            .Replace("../fonts/dorvoza-noto-sc.woff2",
                PageResourceUri("dorvoza-noto-sc.woff2", "font/woff2"), StringComparison.Ordinal)
            .Replace("../logo.png", PageResourceUri("logo.png", "image/png"), StringComparison.Ordinal)
            .Replace("#kc-page-title", "#title", StringComparison.Ordinal);
        return ReadPageResource("page.html").Replace("{{THEME}}", theme, StringComparison.Ordinal);
    }

    // Keycloak's package still contains its product assets. Load only the
    // extracted visual theme into this isolated callback page; no provider
    // scripts, application frames, or workflow decisions are involved.
    private string PageStart() =>
        pagePresentation.Value.Replace("{{NONCE}}", pageNonce, StringComparison.Ordinal);

    /// <summary>
    /// Calls the page's finish function with the verdict, then closes the document.
    /// </summary>
    private string PageEnd(bool verified) =>
        $"<script nonce=\"{pageNonce}\">window.dorvozaSignInFinished({(verified ? "true" : "false")});</script></body></html>";

    /// <summary>
    /// Responses are not cached. The first request writes the page start at once, publishes the
    /// redirect, and holds the response open until CompleteAsync supplies the verdict. Any later
    /// request gets a complete page that reports failure.
    /// </summary>
    private async Task HandleReturnAsync(HttpContext context)
    {
        context.Response.Headers.CacheControl = "no-store";
        if (Interlocked.CompareExchange(ref consumed, 1, 0) != 0)
        {
            await context.Response.WriteAsync(PageStart());
            await context.Response.WriteAsync(PageEnd(false));
            return;
        }

        try
        {
            await context.Response.WriteAsync(PageStart());
            completion.TrySetResult(RedirectUri + context.Request.QueryString.Value);
            bool verified = await result.Task;
            await context.Response.WriteAsync(PageEnd(verified));
        }
        finally
        {
            // Signals even if writing fails, so CompleteAsync does not wait its full timeout.
            responseWritten.TrySetResult();
        }
    }

    /// <summary>
    /// Stopping is limited to three seconds, and disposal runs even if stopping throws. Clearing
    /// app makes a second call a no-op.
    /// </summary>
    public async ValueTask DisposeAsync()
    {
        if (app is null)
            return;
        using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(3));
        try
        {
            await app.StopAsync(timeout.Token);
        }
        finally
        {
            await app.DisposeAsync();
            app = null;
        }
    }
}
