using System.Net.Http.Headers;
using DorvoZa.Identity.Services.AuthFeatures;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;

namespace DorvoZa.Identity.Data;

/// <summary>
/// Joins the membership server to a host: the membership database (connection string "Membership", PostgreSQL),
/// mail (section "Smtp"), the token provider (section "Jwt"), the payment setups client (section "Revolut", when
/// it names an ApiUrl) and the hosted services: expiry notifications, the mail buffer loader and the mail queue.
/// </summary>
public static class MembershipServer
{
    public static IServiceCollection AddMembershipServer(this IServiceCollection services, IConfiguration configuration)
    {
        services.AddDbContext<DorvoZaIdentityDbContext>(o => o.UseNpgsql(configuration.GetConnectionString("Membership")));
        services.AddIdentityCore<ApplicationUser>().AddRoles<IdentityRole>().AddEntityFrameworkStores<DorvoZaIdentityDbContext>();
        services.Configure<SmtpSettings>(configuration.GetSection("Smtp"));
        services.AddSingleton(configuration.GetSection("Smtp").Get<EmailSender.SmtpOptions>() ?? new EmailSender.SmtpOptions());
        services.AddSingleton<IEmailSender, EmailSender>();
        services.AddSingleton(new SecurityTokenProvider(configuration.GetSection("Jwt").Get<SecurityTokenProvider.JwtOptions>() ?? new(), DbType.Postgres));
        if (configuration["Revolut:ApiUrl"] is { Length: > 0 } revolutUrl)
            services.AddHttpClient<RevolutService>(c => (c.BaseAddress, c.DefaultRequestHeaders.Authorization) = (new Uri(revolutUrl.TrimEnd('/') + "/"), new AuthenticationHeaderValue("Bearer", configuration["Revolut:ApiKey"])));
        services.AddHostedService<ExpiryNotificationService>();
        services.AddHostedService<EmailSender.EmailMessageLoader>();
        return services.AddHostedService<EmailSender.EmailMessageQueue>();
    }
}
