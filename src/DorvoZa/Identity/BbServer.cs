using System.Net;
using System.Web;

namespace DorvoZa.Identity;

/// <summary>
/// The loopback end of the system-browser sign-in: takes the IdP's redirect on the redirect URI or any
/// path below it (the first request there) and hands back the authorization code.
/// </summary>
public sealed class BbServer
{
    public async Task<string> StartListener(string redirectUri)
    {
        using var listener = new HttpListener();
        listener.Prefixes.Add(redirectUri);
        listener.Start();
        var context = await listener.GetContextAsync();
        context.Response.Close();
        var query = HttpUtility.ParseQueryString(context.Request.Url!.Query);
        return query["code"] ?? throw new InvalidOperationException($"The sign-in redirect carried no code: {query["error"]}");
    }
}

public static class BbServerExtensions
{
    public static BbServer GetBbServer(this HttpClient http) => new();
}
