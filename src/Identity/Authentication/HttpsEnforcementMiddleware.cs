/*
 * Rejects plain-HTTP requests with status 403 when the EnforceHTTPS setting is true; otherwise it
 * passes each request on to the next pipeline step.
 */
#pragma warning disable CS1591

namespace Identity.Authentication;

public class HttpsEnforcementMiddleware
{
    private readonly RequestDelegate _next;
    private readonly bool _enforceHttps;
    private readonly ILogger _logger;

    public HttpsEnforcementMiddleware(RequestDelegate next, IConfiguration configuration, ILogger<HttpsEnforcementMiddleware> logger)
    {
        _next = next;
        // This is read once, when the middleware is built. A missing key gives false, which turns
        // enforcement off.
        _enforceHttps = configuration.GetValue<Boolean>("EnforceHTTPS");
        _logger = logger;
    }

    public async Task InvokeAsync(HttpContext context)
    {
        if (!context.Request.IsHttps && _enforceHttps)
        {
            context.Response.StatusCode = StatusCodes.Status403Forbidden;
            // Returning without calling _next ends the pipeline here, so the response carries only
            // the 403 status.
            return;
        }

        await _next(context);
    }
}
