using SSOServer.Data;
using SSOServer.Services.Exceptions;
using System.Net;
using System.Net.Http.Headers;
using System.Text;

namespace SSOServer.Services.Internal;

/// <summary>
/// Reads the OAuth parameters of a request, from the query string or else the form body.
/// </summary>
public static class RequestExtensions
{
    /// <summary>
    /// Parses "Authorization: Basic base64(name:secret)" and hands name and secret to <paramref name="verify"/>;
    /// a missing or malformed header is Unauthorized.
    /// </summary>
    public static async Task<Application> AuthorizationHeaderBasicParseAsync(this HttpRequest request,
        Func<string, string, Task<Application>> verify)
    {
        if (request.HasFormContentType) await request.ReadFormAsync();

        if (!AuthenticationHeaderValue.TryParse(request.Headers.Authorization, out var header)
            || !"Basic".Equals(header.Scheme, StringComparison.OrdinalIgnoreCase) || header.Parameter is null)
            throw new ExceptionBase(HttpStatusCode.Unauthorized, "invalid_client");

        string credentials;
        try { credentials = Encoding.UTF8.GetString(Convert.FromBase64String(header.Parameter)); }
        catch (FormatException) { throw new ExceptionBase(HttpStatusCode.Unauthorized, "invalid_client"); }

        var separator = credentials.IndexOf(':');
        if (separator < 0) throw new ExceptionBase(HttpStatusCode.Unauthorized, "invalid_client");

        return await verify(Uri.UnescapeDataString(credentials[..separator]), Uri.UnescapeDataString(credentials[(separator + 1)..]));
    }

    public static string? CodeChallenge(this HttpRequest request) => request.Parameter("code_challenge");

    public static string? CodeVerifier(this HttpRequest request) => request.Parameter("code_verifier");

    public static string? RedirectUri(this HttpRequest request) => request.Parameter("redirect_uri");

    public static string? AuthorizationCode(this HttpRequest request) => request.Parameter("code");

    public static string? RefreshToken(this HttpRequest request) => request.Parameter("refresh_token");

    private static string? Parameter(this HttpRequest request, string name)
    {
        string? value = request.Query[name];
        if (string.IsNullOrEmpty(value) && request.HasFormContentType) value = request.Form[name];
        return string.IsNullOrEmpty(value) ? null : value;
    }
}
