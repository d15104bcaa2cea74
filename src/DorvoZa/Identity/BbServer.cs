using System.Web;
using Microsoft.Extensions.Logging.Abstractions;

namespace DorvoZa.Identity;

/// <summary>
/// The loopback end of the system-browser sign-in: waits for the IdP's redirect on the redirect URI
/// and hands back the authorization code.
/// </summary>
public sealed class BbServer
{
    public async Task<string> StartListener(string redirectUri)
    {
        var uri = new Uri(redirectUri);
        var callback = await new OAuthCallbackServer(NullLogger<OAuthCallbackServer>.Instance)
            .ListenForCallbackAsync(uri.Port, uri.AbsolutePath.TrimEnd('/'));
        var query = HttpUtility.ParseQueryString(new Uri(callback).Query);
        return query["code"] ?? throw new InvalidOperationException($"The sign-in redirect carried no code: {query["error"]}");
    }
}

public static class BbServerExtensions
{
    public static BbServer GetBbServer(this HttpClient http) => new();
}
