/*
 * Times each request around the rest of the pipeline and logs method, path, final status and
 * elapsed milliseconds at Information level; constructed with enabled false it only forwards, and
 * Program passes true.
 */
using System.Diagnostics;
using Microsoft.Extensions.Logging;

namespace DorvoZa.Identity.Logging;

public class RequestLoggingMiddleware
{
    private readonly RequestDelegate _next;
    private readonly ILogger _log;
    private readonly bool _enabled;

    public RequestLoggingMiddleware(RequestDelegate next, ILoggerFactory lf, bool enabled)
    {
        _next = next;
        _log = lf.CreateLogger<RequestLoggingMiddleware>();
        _enabled = enabled;
    }

    public async Task Invoke(HttpContext ctx)
    {
        if (!_enabled) { await _next(ctx); return; }

        var sw = Stopwatch.StartNew();
        // An exception thrown further down escapes here, so no line is logged for that request.
        await _next(ctx);
        sw.Stop();
        _log.LogInformation("{Method} {Path} -> {Status} in {Elapsed} ms",
            ctx.Request.Method, ctx.Request.Path, ctx.Response.StatusCode, sw.ElapsedMilliseconds);
    }
}
