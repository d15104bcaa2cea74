/*
 * Adds the desktop login and change-password HTTP endpoints, each of which validates the JSON
 * body, forwards it to an IDesktopAuthService and turns the result into a 200 or 400 JSON
 * response. The auth service and logger are resolved once, when the endpoints are mapped, and
 * captured by both handlers for the life of the app. Both endpoints require CORS and carry a
 * filter that adds a nosniff header before the handler runs.
 */
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace DorvoZa.Identity.DesktopApp;

/// <summary>
/// Diesktop management service extension methods for .NET DI container and minimal APIs.
/// Registers login and password-change endpoints that proxy to Central-Identity.
/// </summary>
public static class DesktopManagementServiceExtensions
{
    /// <summary>
    /// Maps management API endpoints for desktop login flow.
    /// POST /api/auth/login     — Authenticates against Central-Identity and returns JWT
    /// POST /api/auth/change-password — Changes password via Central-Identity
    /// </summary>
    public static IEndpointRouteBuilder MapDesktopManagementEndpoints(
        this IEndpointRouteBuilder endpoints,
        System.Func<IServiceProvider> serviceProvider)
    {
        // The provider delegate is invoked here at mapping time, not per request, so the service
        // must be resolvable as soon as endpoints are mapped and is then shared by all requests.
        var authService = serviceProvider().GetRequiredService<DorvoZa.Identity.DesktopApp.IDesktopAuthService>();
        // Without a registered ILoggerFactory a DummyLogger is substituted, so the handlers can
        // log without null checks.
        var logger = serviceProvider().GetService(typeof(ILoggerFactory)) is ILoggerFactory loggerFactory
            ? loggerFactory.CreateLogger<DesktopManagementServiceMarker>()
            : new DummyLogger<DesktopManagementServiceMarker>();

        // POST /api/auth/login
        endpoints.MapPost("/api/auth/login", async (HttpContext context) =>
        {
            logger.LogDebug("Desktop login request received");
            var request = await context.Request.ReadFromJsonAsync<DesktopLoginRequest>();
            // A null body or an empty email or password is rejected before any call to the auth
            // service.
            if (request is null || string.IsNullOrEmpty(request.Email) || string.IsNullOrEmpty(request.Password))
            {
                return Results.BadRequest(new
                {
                    success = false,
                    message = "Missing required fields: Email and Password are required",
                    errorCode = "ERR_EMAIL_056"
                });
            }

            var result = await authService.LoginAsync(new DorvoZa.Identity.DesktopApp.DesktopLoginRequest(
                request.Email, request.Password));

            // Only token, id and isAdmin are sent on success; the service's Message is not
            // included.
            if (result.Success)
                return Results.Ok(new
                {
                    success = true,
                    token = result.Token,
                    id = result.Id,
                    isAdmin = result.IsAdmin
                });

            // Failures map to 400 whatever the cause, including network or timeout errors reported
            // by the service, with defaults filling a null message or code.
            return Results.BadRequest(new
            {
                success = false,
                message = result.Message ?? "Authentication failed",
                errorCode = result.ErrorCode ?? "ERR_GENERIC"
            });
        }).RequireCors().AddEndpointFilter(async (context, next) =>
        {
            // The header is set before next runs, so it is present on both the success and error
            // responses of the handler.
            context.HttpContext.Response.Headers["X-Content-Type-Options"] = "nosniff";
            return await next(context);
        });

        // POST /api/auth/change-password
        endpoints.MapPost("/api/auth/change-password", async (HttpContext context) =>
        {
            logger.LogDebug("Desktop change-password request received");
            var request = await context.Request.ReadFromJsonAsync<DesktopChangePasswordRequest>();
            // All three fields must be non-empty; new-password rules are left to the auth service.
            if (request is null ||
                string.IsNullOrEmpty(request.Email) ||
                string.IsNullOrEmpty(request.CurrentPassword) ||
                string.IsNullOrEmpty(request.NewPassword))
            {
                return Results.BadRequest(new
                {
                    success = false,
                    message = "Missing required fields",
                    errorCode = "ERR_EMAIL_056"
                });
            }

            var result = await authService.ChangePasswordAsync(new DorvoZa.Identity.DesktopApp.DesktopChangePasswordRequest(
                request.Email, request.CurrentPassword, request.NewPassword));

            // Unlike login, a failed change sends errorCode exactly as returned, which may be
            // null.
            return result.Success
                ? Results.Ok(new { success = true })
                : Results.BadRequest(new { success = false, message = result.Message ?? "Failed to change password", errorCode = result.ErrorCode });
        }).RequireCors().AddEndpointFilter(async (context, next) =>
        {
            context.HttpContext.Response.Headers["X-Content-Type-Options"] = "nosniff";
            return await next(context);
        });

        // Returns the same builder so further mappings can be chained.
        return endpoints;
    }
}

/// <summary>
/// Marker type for diagnostics/logging purposes.
/// </summary>
internal sealed class DesktopManagementServiceMarker;
