using System.Security.Claims;
using DorvoZa.Utility.Constants;

namespace DorvoZa.Identity.Utility;

public static class HttpContextExtensions
{
    /// <summary>The user id (claim "uid") of the signed-in session.</summary>
    public static string GetUid(this HttpContext context) =>
        context.User.FindFirst(Claims.Uid)?.Value ?? throw new UnauthorizedAccessException("The request carries no session");

    public static string GetUid(this ClaimsIdentity identity) =>
        identity.FindFirst(Claims.Uid)?.Value ?? throw new UnauthorizedAccessException("The token carries no user id");

    /// <summary>Scheme, host and path base of the request, e.g. http://127.0.0.1:8081.</summary>
    public static string GetBaseUrl(this HttpRequest request) => $"{request.Scheme}://{request.Host}{request.PathBase}";
}
