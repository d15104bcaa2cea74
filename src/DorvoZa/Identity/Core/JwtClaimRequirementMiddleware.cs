/*
 * Rejects requests whose JWT claims do not meet the claim conditions configured for the request
 * path. Each request resolves an IJwtClaimRequirementService, picks a token from the same headers
 * in the same order as MultiUserAuthMiddleware, decodes its payload with
 * JwtClaimRequirementService.LoadClaimsFromJwt, and asks the service to evaluate it against the
 * path. A missing or undecodable token is evaluated as an empty claim set, so it fails any path
 * that has conditions. A failed evaluation ends the pipeline with a 403 JSON body; success or an
 * evaluation exception lets the request continue.
 */
using System.Text.Json;
using Microsoft.AspNetCore.Http;

namespace DorvoZa.Identity.Core;

/// <summary>
/// Middleware that checks JWT claim requirements on incoming requests.
/// Parses claims from the Authorization header and delegates validation
/// to a service that reads per-app ClaimRequirements from _apps.json.
/// Executes after MultiUserAuthMiddleware in the pipeline.
/// </summary>
public class JwtClaimRequirementMiddleware
{
    private readonly RequestDelegate _next;
    private readonly ILogger<JwtClaimRequirementMiddleware> _logger;

    public JwtClaimRequirementMiddleware(
        RequestDelegate next,
        ILoggerFactory loggerFactory)
    {
        _next = next;
        _logger = loggerFactory.CreateLogger<JwtClaimRequirementMiddleware>();
        _logger.LogInformation("JwtClaimRequirementMiddleware initialized");
    }

    public async Task InvokeAsync(HttpContext context)
    {
        // The service is looked up from the request's services on each call rather than injected
        // once; when it is not registered, every request passes through unchecked.
        var requirementService = context.RequestServices.GetService(typeof(IJwtClaimRequirementService)) as IJwtClaimRequirementService;
        if (requirementService == null)
        {
            _logger.LogWarning("IJwtClaimRequirementService not registered, skipping claim requirement checks");
            await _next(context);
            return;
        }

        // Pick the WeldaNex JWT with the same header priority as MultiUserAuthMiddleware,
        // so the claims evaluated come from the token that middleware verified
        var jwt = FindJwt(context.Request.Headers);

        try
        {
            // LoadClaimsFromJwt returns null when no recognised claim is present, so an empty
            // dictionary is substituted to keep Evaluate's argument non-null.
            var claims = jwt != null
                ? JwtClaimRequirementService.LoadClaimsFromJwt(jwt) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();

            var result = requirementService.Evaluate(context.Request.Path, claims);
            if (!result.Success)
            {
                _logger.LogWarning(
                    "JWT claim requirement violated on {Path}: {Errors}",
                    context.Request.Path,
                    string.Join(", ", result.Errors));

                context.Response.StatusCode = StatusCodes.Status403Forbidden;
                // A single error is sent as a plain string and several as an array; requiredClaims
                // lists only the conditions that did match, not the full set.
                await context.Response.WriteAsJsonAsync(new
                {
                    error = "Access denied: required claims not satisfied",
                    message = result.Errors.Count == 1
                        ? (object)result.Errors[0]
                        : result.Errors,
                    requiredClaims = result.RequiredClaims
                });
                return;
            }

            _logger.LogDebug("JWT claim requirements satisfied for {Path}", context.Request.Path);
        }
        catch (JsonException)
        {
            // Not a valid JWT JSON payload
        }
        catch (Exception ex)
        {
            // Any other exception is logged and the request still reaches the next component, so
            // an evaluation error does not block the call.
            _logger.LogError(ex, "Error evaluating JWT claim requirements");
        }

        await _next(context);
    }

    private static string? FindJwt(IHeaderDictionary headers)
    {
        // Header order decides which token wins when several are sent; a value counts as a JWT
        // only if it contains exactly two dots, otherwise the next header is tried.
        foreach (var name in new[] { "X-WeldaNex-Auth-Token", "X-WeldaNex-Auth-Token-Pipe" })
        {
            if (headers.TryGetValue(name, out var values) && values.Count > 0)
            {
                var headerValue = values.ToString();
                if (headerValue.Length > 0 && headerValue.Count(c => c == '.') == 2)
                    return headerValue;
            }
        }

        if (headers.TryGetValue("Authorization", out var authValues) && authValues.Count > 0)
        {
            var headerValue = authValues.ToString();
            if (headerValue.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
            {
                // Substring(7) drops the "Bearer " prefix, which was matched case-insensitively,
                // so "bearer a.b.c" also yields "a.b.c".
                var token = headerValue.Substring(7).Trim();
                if (token.Length > 0 && token.Count(c => c == '.') == 2)
                    return token;
            }
        }

        return null;
    }
}
