using System.Security.Cryptography;
using DorvoZa.Identity.Authorization.Validator;
using DorvoZa.Identity.Database;
using DorvoZa.Identity.Database.Interfaces;
using DorvoZa.Identity.Services.Implementations;
using DorvoZa.Identity.Services.Interfaces;
using DorvoZa.Identity.Ui;
using DorvoZa.Server.Implementations.Services;
using DorvoZa.Server.Interfaces.Services;
using DorvoZa.Shared.Constants;
using DorvoZa.Utility;
using DorvoZa.Utility.Interfaces;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.EntityFrameworkCore;

namespace DorvoZa.Identity.Settings;

/// <summary>
/// The game-addon account server's services (Auth, Mail and Tuner controllers under /Server). Its database is a
/// SQLite file: ConnectionStrings:GameAddon, else game-addon.db in the identity output folder. Its sessions are
/// this server's own tokens: the scheme <see cref="SessionScheme"/> reads them, and the default scheme hands
/// requests under /Server to it.
/// </summary>
public static class GameAddonServer
{
    public const string SessionScheme = "GameAddonSession";

    public static IServiceCollection AddGameAddonServer(this IServiceCollection services, IConfiguration configuration)
    {
        var settings = configuration.GetSection("GameAddon").Get<GameAddonSettings>() ?? new GameAddonSettings();
        HashUtility.Secret = settings.HostKey.Length > 0 ? settings.HostKey : Convert.ToBase64String(RandomNumberGenerator.GetBytes(32));
        var issuer = new SessionIssuer(settings);
        var connectionString = configuration.GetConnectionString("GameAddon");
        if (string.IsNullOrEmpty(connectionString))
        {
            Directory.CreateDirectory(UiSettings.GetOutDir());
            connectionString = $"Data Source={Path.Combine(UiSettings.GetOutDir(), "game-addon.db")}";
        }

        services.AddDbContext<GameAddonDbContext>(o => o.UseSqlite(connectionString)).AddHttpContextAccessor()
            .AddSingleton(settings).AddSingleton(issuer).AddSingleton(new FrontendUrls(settings.FrontendUrls))
            .AddSingleton<LoginStateStore>().AddSingleton<StackStore>().AddSingleton<OAuthClient>()
            .AddScoped<IAuthService, Services.Implementations.AuthService>().AddScoped<IStackService, StackService>()
            .AddScoped<IUserRepository, UserRepository>().AddScoped<IUpdateService, DorvoZa.Server.Implementations.Services.UpdateService>()
            .AddScoped<IUserService, UserService>().AddScoped<ILicenseService, LicenseService>()
            .AddScoped<ILoginHistoryService, LoginHistoryService>().AddScoped<IConnectionService, ConnectionService>()
            .AddScoped<IPlayerIdService, PlayerIdService>().AddScoped<IViewCountService, ViewCountService>()
            .AddScoped<IQueueService, QueueService>().AddScoped<ITunerService, TunerService>()
            .AddScoped<IMailService, MailService>().AddSingleton<IJwtValidator, JwtValidator>();

        services.Configure<MvcOptions>(o => o.Filters.Add<ArgumentExceptionFilter>());
        services.AddAuthentication(o => o.DefaultScheme ??= JwtBearerDefaults.AuthenticationScheme)
            .AddJwtBearer(SessionScheme, o => (o.MapInboundClaims, o.TokenValidationParameters) = (false, issuer.ValidationParameters));
        services.PostConfigure<JwtBearerOptions>(JwtBearerDefaults.AuthenticationScheme, o => o.ForwardDefaultSelector ??=
            ctx => ctx.Request.Path.StartsWithSegments("/Server") ? SessionScheme : null);
        return services;
    }
}

/// <summary>Under /Server an ArgumentException (an unknown login state, a bad request) answers 400 with an ErrorModel.</summary>
public class ArgumentExceptionFilter : IExceptionFilter
{
    public void OnException(ExceptionContext context)
    {
        if (context.Exception is not ArgumentException e || !context.HttpContext.Request.Path.StartsWithSegments("/Server")) return;
        context.Result = new BadRequestObjectResult(new ErrorModel(400, e.Message));
        context.ExceptionHandled = true;
    }
}
