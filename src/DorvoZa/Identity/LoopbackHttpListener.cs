/*
 * Captures one OAuth2 browser redirect on a local HTTP port and answers it with a static
 * confirmation page. The constructor starts an HttpListener on the redirect URI's root, so
 * WaitForRedirectAsync sees every request to that host and port. It turns away paths other than
 * the callback path and returns the first matching request's full URI once the page is sent.
 * Dispose closes the listener.
 */
using System.Buffers;
using System.Net;
using System.Text;
using Microsoft.AspNetCore.Http;

namespace DorvoZa.Identity;

/// <summary>
/// One-shot HTTP/1.x listener that captures the OAuth2 redirect (RFC 8252) and serves a confirmation page.
/// </summary>
public sealed class LoopbackHttpListener : IDisposable
{
    private readonly HttpListener _listener = new();
    private readonly string _callbackPath;

    public LoopbackHttpListener(Uri redirectUri)
    {
        // Only absoluteness and the http scheme are checked, and a failing URI throws before any
        // prefix is registered.
        if (!redirectUri.IsAbsoluteUri || redirectUri.Scheme != Uri.UriSchemeHttp)
        {
            throw new ArgumentException("Redirect URI must be an absolute http loopback URI.", nameof(redirectUri));
        }

        Uri prefix = new UriBuilder(redirectUri)
        {
            Path = "/",
            Query = string.Empty,
            Fragment = string.Empty,
        }.Uri;

        // Matching uses the path alone, so a redirect to /cb accepts /cb with any query string.
        _callbackPath = redirectUri.AbsolutePath;
        _listener.Prefixes.Add(prefix.AbsoluteUri);
        _listener.Start();
    }

    /// <summary>
    /// Waits for the browser to hit the callback route, then replies with HTML and returns the full callback URI.
    /// </summary>
    public async Task<Uri> WaitForRedirectAsync(CancellationToken cancellationToken = default)
    {
        while (true)
        {
            var context = await _listener.GetContextAsync().WaitAsync(cancellationToken).ConfigureAwait(false);
            // This is an ordinal, case-sensitive match, and other requests such as a favicon fetch
            // get an empty 404 while the loop keeps waiting.
            if (!string.Equals(context.Request.Url?.AbsolutePath, _callbackPath, StringComparison.Ordinal))
            {
                context.Response.StatusCode = StatusCodes.Status404NotFound;
                context.Response.Close();
                continue;
            }

            await WriteSuccessPageAsync(context.Response, cancellationToken).ConfigureAwait(false);
            // The page is written first so the browser has its reply, and the returned URI keeps
            // the query string carrying the authorization response.
            return context.Request.Url!;
        }
    }

    /// <inheritdoc />
    public void Dispose() => _listener.Close();

    private static async Task WriteSuccessPageAsync(HttpListenerResponse response, CancellationToken cancellationToken)
    {
        // Strict CSP keeps the page offline-only: no CDN fonts, no external CSS framework, no remote scripts.
        const string html = """
<!DOCTYPE html>
<html lang="en">
<head>
<meta charset="utf-8" />
<meta name="viewport" content="width=device-width, initial-scale=1" />
<meta
  http-equiv="Content-Security-Policy"
  content="default-src 'none'; style-src 'unsafe-inline'; img-src 'unsafe-inline' data:; font-src 'self'; base-uri 'none'; form-action 'none'"
/>
<title>DorvoZa sign-in complete</title>
<style>
  *, *::before, *::after { box-sizing: border-box; }
  body {
    margin: 0;
    font-family: system-ui, -apple-system, "Segoe UI", Roboto, sans-serif;
    background: #0b1220;
    color: #e8f0ff;
    min-height: 100dvh;
    display: grid;
    place-items: center;
    padding: 1.5rem;
  }
  .card {
    max-width: 28rem;
    background: rgba(255,255,255,.06);
    border: 1px solid rgba(255,255,255,.12);
    border-radius: 14px;
    padding: 1.75rem 1.5rem;
    text-align: center;
    box-shadow: 0 12px 40px rgba(0,0,0,.35);
  }
  h1 { font-size: 1.25rem; margin: 0 0 .75rem; font-weight: 650; }
  p { margin: 0; line-height: 1.45; opacity: .9; }
</style>
</head>
<body>
  <main class="card">
    <h1>You can close this window</h1>
    <p>You're signed in to DorvoZa. Return to the app to finish setup.</p>
  </main>
</body>
</html>
""";

        // The UTF-8 byte count, not the character count, is set before the stream is opened
        // because headers go out with the first write.
        var pageBuffer = Encoding.UTF8.GetByteCount(html);
        response.StatusCode = StatusCodes.Status200OK;
        response.ContentType = "text/html; charset=utf-8";
        response.ContentLength64 = pageBuffer;

        // Disposing the output stream ends the response.
        await using var stream = response.OutputStream;
        await stream.WriteAsync(Encoding.UTF8.GetBytes(html), cancellationToken).ConfigureAwait(false);
        await stream.FlushAsync(cancellationToken).ConfigureAwait(false);
    }
}
