using System.Net;
using System.Net.Http.Headers;

namespace DorvoZa.Identity;

/// <summary>
/// Process-wide static holder for the three values every authenticated request
/// needs (Authorization header, X-User-Id, X-Username). Modules pull from here
/// rather than passing the values around.
/// </summary>
public static class SecureTransport
{
    public static string? Authorization { get; set; }
    public static string? UserId        { get; set; }
    public static string? Username      { get; set; }

    /// <summary>
    /// Configure the cookie sent with every Bubble request. Bubble's auth
    /// middleware requires BOTH the cookie and the matching plaintext headers.
    /// </summary>
    public static void SetSessionCookie(string domain, string cookieKey, string cookieValue)
    {
        CookieDomain = domain;
        CookieKey    = cookieKey;
        CookieValue  = cookieValue;
    }

    public static string? CookieDomain { get; private set; }
    public static string? CookieKey    { get; private set; }
    public static string? CookieValue  { get; private set; }

    /// <summary>
    /// Apply the current SecureTransport state to a request.
    /// Adds bearer + identity headers and the cookie container if configured.
    /// </summary>
    public static void ApplyTo(HttpRequestMessage request, CookieContainer? cookieContainer = null)
    {
        if (!string.IsNullOrEmpty(Authorization))
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", Authorization);

        // TryAddWithoutValidation appends, so applying twice to one request sends the header
        // twice.
        if (UserId   is not null) request.Headers.TryAddWithoutValidation("X-User-Id",  UserId);
        if (Username is not null) request.Headers.TryAddWithoutValidation("X-Username", Username);

        // The cookie is added only when a container is passed and both key and value are set.
        if (cookieContainer is not null && !string.IsNullOrEmpty(CookieKey) && !string.IsNullOrEmpty(CookieValue))
        {
            // Secure = true means the container offers this cookie only on https requests.
            cookieContainer.Add(new Cookie(
                CookieKey,
                CookieValue,
                "/",
                CookieDomain ?? "app.example")
            { HttpOnly = true, Secure = true });
        }
    }
}
