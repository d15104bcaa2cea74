/*
 * Runs a one-shot local HTTP listener that waits for a single browser redirect and pulls the
 * authorization code out of its query string. It answers that request with a resource success page
 * or a 500 error text, stops listening, and returns the code, or null on failure.
 */
using Microsoft.Extensions.Logging;
using System.Net;
using System.Text;

namespace SYSAFEN.Identity.Util;

public static class HttpListenerUtil
{
    public static ILogger Logger = LoggerUtil.Create();

    public static async Task<string> WaitForAuthCode()
    {
        using var httpListener = new HttpListener();
        httpListener.Prefixes.Add("http://localhost:5000/");
        Logger.LogWarning($"HttpListenerPrefix: {httpListener.Prefixes.FirstOrDefault()}");

        try
        {
            // Start throws HttpListenerException if the prefix cannot be registered, and in that
            // case null is returned.
            httpListener.Start();
            Logger.LogInformation("httpListener listening...");
        }
        catch (HttpListenerException exception)
        {
            Logger.LogError("Exception occurred while waiting for auth code, on HttpListenerUtil: {$exception}", exception);
            return null;
        }

        // Exactly one request is awaited; nothing after it is served.
        var context = await httpListener.GetContextAsync();

        // A non-GET request returns null without writing any response.
        if (context.Request.HttpMethod != "GET") return null;

        Logger.LogDebug("context.Request.Url.AbsolutePath: {$path}", context.Request.Url.AbsolutePath);

        var authCodeStr = extract(context.Request.Url.Query);
        if (String.IsNullOrEmpty(authCodeStr))
        {
            Logger.LogWarning("Request does not contain auth code");

            // Disposing the response sends it and closes the connection, so the page reaches the
            // browser before the listener stops.
            using (var response = context.Response)
            {
                var reponseStr = "Sorry, something went wrong. (Request does not contain auth code)";
                response.StatusCode = (int)HttpStatusCode.InternalServerError;
                byte[] buffer = Encoding.UTF8.GetBytes(reponseStr);
                response.OutputStream.Write(buffer, 0, buffer.Length);
            }

            httpListener.Stop();

            return null;
        }

        Logger.LogDebug("Request contains auth code");

        using (var response = context.Response)
        {
            var responseStr = Properties.Resources.Auth_RequestCodeReceived;
            response.StatusCode = (int)HttpStatusCode.OK;
            byte[] buffer = Encoding.UTF8.GetBytes(responseStr);
            response.OutputStream.Write(buffer, 0, buffer.Length);
        }

        httpListener.Stop();

        return authCodeStr;

        // Example: "?code=abc&state=xyz" gives the part "code=abc", which yields "abc"; if no part
        // contains "code=", the result is null.
        string extract(string targetStr)
        {
            targetStr = targetStr.Replace("?", "")
            .Split("&")
            .Where(s => s.Contains("code=", StringComparison.CurrentCultureIgnoreCase))
            .FirstOrDefault()
            ?.Split("=")
            .Last();

            return targetStr;
        }
    }
}
