using System.Text.Json;
using DorvoZa.UI.Server.Models;
using DorvoZa.UI.Server.Services;

namespace DorvoZa.UI.Server;

/// <summary>
/// The local web service's /auth routes over <see cref="IAuthService"/>. A bearer token of the
/// upstream provider (<see cref="AppConstants.Issuer"/>) is the signed-in user for /auth/login,
/// /auth/sync-user and /auth/user; after login the session cookie carries the session.
/// </summary>
public static class AuthEndpoints
{
    /// <summary>Roles are (type, value) tuples, which are fields.</summary>
    private static readonly JsonSerializerOptions UserInfoJson = new(JsonSerializerDefaults.Web) { IncludeFields = true };

    public static IServiceCollection AddAuthEndpoints(this IServiceCollection services)
    {
        services.AddMemoryCache();
        services.AddHttpClient<IAuthService, AuthService>();
        // The bearer scheme for the upstream provider (AppConstants.Issuer) is the host's one JwtBearer
        // registration in Program.Broker.
        return services;
    }

    public static void Map(IEndpointRouteBuilder app)
    {
        var auth = app.MapGroup("/auth");
        auth.MapGet("/status", (HttpContext context, IAuthService service) => service.GetAuthStatusAsync(context));
        auth.MapPost("/login", async (HttpContext context, IAuthService service, LoginRequest request) =>
        {
            try
            {
                return Results.Ok(await service.LoginAsync(context, request));
            }
            catch (AuthException e)
            {
                return Results.Json(new { error = e.Message }, statusCode: StatusCodes.Status401Unauthorized);
            }
        });
        auth.MapPost("/restore", (HttpContext context, IAuthService service, RestoreRequest request) => service.RestoreSessionAsync(context, request));
        auth.MapGet("/token", async (HttpContext context, IAuthService service) =>
            await service.GetAccessTokenAsync(context) is { } token ? Results.Ok(new { AccessToken = token }) : Results.Unauthorized());
        auth.MapPost("/logout", (HttpContext context, IAuthService service) => service.LogoutAsync(context));
        auth.MapPost("/sync-user", (HttpContext context, IAuthService service, SyncUserRequest request) => service.SyncUserProfileAsync(context, request));
        auth.MapGet("/user", async (HttpContext context, IAuthService service) => Results.Json(await service.GetCurrentUserInfoAsync(context), UserInfoJson));
    }
}
