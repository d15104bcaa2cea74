using System.Diagnostics;
using System.Text;
using Duende.IdentityModel.OidcClient;

namespace DorvoZa.Identity;

/// <summary>
/// What <see cref="IdentityApplication"/> signs in with.
/// </summary>
public sealed class IdentityApplicationOptions
{
    /// <summary>The identity server (OIDC authority).</summary>
    public Uri Url { get; set; } = null!;

    /// <summary>The http loopback address the browser is sent back to.</summary>
    public string RedirectUri { get; set; } = null!;

    public string ClientId { get; set; } = null!;

    public string Scope { get; set; } = null!;
}

/// <summary>
/// One interactive sign-in: opens the system browser at the identity server, catches the redirect with a
/// <see cref="LoopbackHttpListener"/> and redeems the code (PKCE) for the access token.
/// </summary>
public sealed class IdentityApplication
{
    private readonly IdentityApplicationOptions _options;
    private LoopbackHttpListener? _listener;

    public IdentityApplication(IdentityApplicationOptions options) => _options = options;

    /// <summary>Signs in and returns the access token's UTF-8 bytes.</summary>
    public async Task<byte[]> StartAsync()
    {
        var client = new OidcClient(new OidcClientOptions
        {
            Authority = _options.Url.ToString().TrimEnd('/'),
            ClientId = _options.ClientId,
            Scope = _options.Scope,
            RedirectUri = _options.RedirectUri,
        });
        var state = await client.PrepareLoginAsync();
        if (state.IsError)
            throw new InvalidOperationException(state.Error + ": " + state.ErrorDescription);

        _listener = new LoopbackHttpListener(new Uri(_options.RedirectUri));
        Process.Start(new ProcessStartInfo(state.StartUrl) { UseShellExecute = true });
        Uri callback = await _listener.WaitForRedirectAsync();

        var result = await client.ProcessResponseAsync(callback.AbsoluteUri, state);
        if (result.IsError)
            throw new InvalidOperationException(result.Error + ": " + result.ErrorDescription);
        return Encoding.UTF8.GetBytes(result.AccessToken);
    }

    /// <summary>Stops the redirect listener.</summary>
    public void Close() => _listener?.Dispose();
}
