using DorvoZa.Identity;
using DorvoZa.Identity.Server.Controllers;
using DorvoZa.Identity.Server.Services;
using DorvoZa.Identity.SimHubPerformanceService.Helpers;
using DorvoZa.OAuth;
using Microsoft.EntityFrameworkCore;

namespace DorvoZa.Infrastructure.Data;

/// <summary>
/// Joins the server-side user services to a host: the user database (EF Core on SQLite) and the services on it.
/// </summary>
public static class UserDatabase
{
    public static IServiceCollection AddUserDatabase(this IServiceCollection services, string connectionString)
    {
        services.AddDbContext<IdentityDbContext>(o => o.UseSqlite(connectionString));
        services.AddIdentityCore<DorvoZa.Identity.Server.User>().AddEntityFrameworkStores<IdentityDbContext>();
        services.AddHttpContextAccessor().AddSingleton<OAuthConfigService>();
        services.AddScoped<IProtectedUserService, ProtectedUserService>().AddScoped<OAuthInteractionService>();
        return services.AddSingleton<PerformanceFileTypeDetector>().AddSingleton<PerformanceCacheService>();
    }
}
