namespace DorvoZa.Identity;

/// <summary>
/// The URL the browser returned to the one-use listener. Disposing it ends the waiting return
/// page: as failed, unless the session has already reported a verified sign-in.
/// </summary>
internal sealed class IdentitySignInResult(string resultUrl, IdentitySystemBrowser browser) : IDisposable
{
    public string ResultUrl { get; } = resultUrl;

    public void Dispose() => browser.Finish(false);
}

internal sealed partial class IdentitySystemBrowser
{
    /// <summary>The deployment's loopback port; the redirect URI is known before the listener starts.</summary>
    public IdentitySystemBrowser(IdentityDeployment deployment) : this(deployment.RedirectPort)
    {
        RedirectUri = $"http://127.0.0.1:{port}/";
    }

    /// <summary>Starts the listener, opens the browser at the start URL and waits for its return.</summary>
    public async Task<IdentitySignInResult> LoginAsync(Uri start, CancellationToken cancel)
    {
        await StartAsync(cancel);
        var url = await OpenAsync(start.AbsoluteUri, cancel) ?? throw new InvalidDataException("no browser return");
        return new IdentitySignInResult(url, this);
    }

    /// <summary>
    /// The returned URL is accepted only as this listener's redirect URI followed by a query.
    /// </summary>
    public string CompleteValidatedResultUrl(string resultUrl)
    {
        if (string.IsNullOrEmpty(RedirectUri) || !resultUrl.StartsWith(RedirectUri + "?", StringComparison.Ordinal)
            || resultUrl.Contains('#'))
            throw new InvalidDataException("browser return is not this listener's redirect");
        return resultUrl;
    }

    internal void Finish(bool verified) => result.TrySetResult(verified);
}
