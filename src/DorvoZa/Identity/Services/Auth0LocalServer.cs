/*
 * Waits for a single browser redirect on a loopback listener and returns the authorization code
 * from its query string. It returns null when the received state differs from the one sent or when
 * no code came back; the listener is stopped on both paths.
 */
namespace DorvoZa.Identity.Services;

using System.Net;

public static class Auth0LocalServer
{
    public static async Task<string?> WaitForCodeAsync(string state)
    {
        var listener = new HttpListener();
        // HttpListener prefixes must end with a slash, so this is the callback address with a
        // trailing slash added.
        listener.Prefixes.Add("http://127.0.0.1:7979/callback/");
        listener.Start();

        var context = await listener.GetContextAsync();
        var req = context.Request;

        var receivedState = req.QueryString["state"];
        var code = req.QueryString["code"];

        if (receivedState != state || string.IsNullOrEmpty(code))
        {
            context.Response.Close();
            listener.Stop();
            return null;
        }

        // powrót do OS / okna systemowego
        var buffer = System.Text.Encoding.UTF8.GetBytes("You can close this window.");
        context.Response.OutputStream.Write(buffer, 0, buffer.Length);
        context.Response.Close();

        listener.Stop();
        return code;
    }
}
