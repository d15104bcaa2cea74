using DorvoZa.Identity.Auth;
using DorvoZa.Identity.Data.Db;
using DorvoZa.Identity.Logging;
using DorvoZa.Identity.Os;
using DorvoZa.Identity.Protocol;
using DorvoZa.Identity.Security;
using DorvoZa.Identity.Tls;
using DorvoZa.Identity.Ui;
using Duende.IdentityModel.OidcClient;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.EntityFrameworkCore;

public partial class Program
{
    public static async Task Main(string[] args)
    {
        // capture args for UI restart
        Environment.SetEnvironmentVariable("DORVOZA_IDENTITY_ORIGINAL_ARGS", string.Join("\u0001", args));
        // Detect locale early and make available to UI subsystem
        var locale = LocaleDetector.Detect();
        Environment.SetEnvironmentVariable(UiSettings.LocaleEnv, locale);
        var settings = UiSettings.Load();
        var config = OidcConfig.Load();
        var httpsPort = config.HttpsPort;
        var id = new IdentityInstance();
        var builder = WebApplication.CreateBuilder(args);

        builder.WebHost.ConfigureKestrel(o =>
        {
            o.ListenAnyIP(8081);
            o.ListenAnyIP(httpsPort, cfg =>
            {
                cfg.Protocols = HttpProtocols.Http2 | HttpProtocols.Http1;
                cfg.UseHttps(new DevCertLoader().LoadOrCreateAsync().GetAwaiter().GetResult());
            });
        });

        builder.Services.AddSingleton<IdentityInstance>(id);

        builder.Services.AddSingleton<OidcClientFactory>();

        builder.Services.AddSingleton<RefreshKeyProvider>();

        builder.Services.AddSingleton<TokenStore>();

        builder.Services.AddSingleton<TokenVerifier>();

        builder.Services.AddSingleton<UiSettings>(settings);

        builder.Services.AddSingleton<SyriRix.Api.Services.TempAuthTicketService>();
        DorvoZa.UI.Server.AuthEndpoints.AddAuthEndpoints(builder.Services);

        // Localization
        builder.Services.AddSingleton<Localizer>();
        builder.Services.AddSingleton<TranslationsState>();
        builder.Services.AddSingleton<TranslationsHostedService>();
        builder.Services.AddHostedService(sp => sp.GetRequiredService<TranslationsHostedService>());

        builder.Services.AddSingleton<SingleInstanceOrchestrator>(sp =>
            new SingleInstanceOrchestrator(sp.GetRequiredService<IdentityInstance>(), httpsPort));

        builder.Services.AddControllersWithViews();
        builder.Services.AddHttpClient();
        builder.Services.AddAuthentication().AddJwtBearer(o => (o.Authority, o.Audience, o.RequireHttpsMetadata, o.MapInboundClaims, o.SaveToken) = (config.Authority, config.ClientId, false, false, true));
        builder.Services.AddScoped<DorvoZa.Identity.Services.IKeyVaultService, DorvoZa.Identity.Services.KeyVaultService>();
        DorvoZa.Settings.DbSettings.ConnectionString = builder.Configuration.GetConnectionString("Ems");
        builder.Services.AddSingleton<DorvoZa.Db.IDbContextConnection, DorvoZa.Database.DbContextConnection>().AddScoped<DorvoZa.Identity.TimeClock.ITimeClockManager, DorvoZa.Identity.TimeClock.TimeClockManager>();
        var (userDatabase, membership) = (builder.Configuration.GetValue<bool>("UserDatabase:Enabled"), builder.Configuration.GetValue<bool>("Membership:Enabled"));
        if (userDatabase) DorvoZa.Infrastructure.Data.UserDatabase.AddUserDatabase(builder.Services, builder.Configuration.GetConnectionString("UserDatabase")!);
        if (membership) DorvoZa.Identity.Data.MembershipServer.AddMembershipServer(builder.Services, builder.Configuration);
        builder.Services.AddSingleton<DorvoZa.Identity.DeviceFlowStore>();
        builder.Services.AddDbContext<DorvoZaWeb.Data.StoreDbContext>(o => o.UseSqlite(builder.Configuration.GetConnectionString("Store"))).AddDbContext<DorvoZaWeb.Data.UserDbContext>(o => o.UseSqlite(builder.Configuration.GetConnectionString("StoreUsers")))
            .AddScoped<DorvoZaWeb.Services.StoreService>().Configure<DorvoZaWeb.Models.SetupOptions>(builder.Configuration.GetSection("Setup"));
        var centralIdentityUrl = builder.Configuration["CentralIdentityUrl"]!;
        builder.Services.AddCors(o => o.AddDefaultPolicy(p => p.AllowAnyOrigin().AllowAnyHeader().AllowAnyMethod())).AddSingleton<DorvoZa.Identity.Core.IJwtClaimRequirementService, DorvoZa.Identity.Core.JwtClaimRequirementService>()
            .AddSingleton<DorvoZa.Identity.DesktopApp.IDesktopAuthService>(sp => new DorvoZa.Identity.DesktopApp.DesktopAuthService(sp.GetRequiredService<IHttpClientFactory>().CreateClient(), centralIdentityUrl));
        builder.Services.Configure<DorvoZa.Identity.Configuration.TenantSettings>(builder.Configuration.GetSection("Tenant")).Configure<DorvoZa.Identity.Redirects.RedirectSettings>(builder.Configuration.GetSection("Redirects"))
            .AddSingleton<DorvoZa.Identity.Stores.SamlServiceProviderStore>().AddSingleton<DorvoZa.Identity.Stores.ISamlServiceProviderStore>(sp => sp.GetRequiredService<DorvoZa.Identity.Stores.SamlServiceProviderStore>())
            .AddSingleton<DorvoZa.Identity.Saml.IServiceProviderMetadataResolver>(sp => sp.GetRequiredService<DorvoZa.Identity.Stores.SamlServiceProviderStore>())
            .AddSingleton<DorvoZa.Identity.Redirects.RedirectService>().AddSingleton<DorvoZa.Identity.Redirects.IRedirectService>(sp => sp.GetRequiredService<DorvoZa.Identity.Redirects.RedirectService>())
            .AddSingleton<DorvoZa.Identity.Services.SamlCertificateProvider>().AddDistributedMemoryCache().AddSession().AddRazorComponents().AddInteractiveServerComponents();
        builder.Services.AddCascadingAuthenticationState().AddAuthorization(o => { o.AddPolicy(DorvoZa.Identity.Features.Administration.Application.AdministrationPolicyNames.MainTainerOnly, p => p.RequireRole(DorvoZa.Identity.Features.Administration.Application.AdministrationRoles.Oversight)); o.AddPolicy(DorvoZa.Identity.Features.Administration.Application.AdministrationPolicyNames.PartnerOrOversight, p => p.RequireRole(DorvoZa.Identity.Features.Administration.Application.AdministrationRoles.Partner, DorvoZa.Identity.Features.Administration.Application.AdministrationRoles.Oversight)); o.AddPolicy(DorvoZa.Identity.Features.Administration.Application.AdministrationPolicyNames.AdministratorOrOversight, p => p.RequireRole(DorvoZa.Identity.Features.Administration.Application.AdministrationRoles.Administrator, DorvoZa.Identity.Features.Administration.Application.AdministrationRoles.Oversight)); })
            .AddHttpClient("Administration", c => c.BaseAddress = new Uri(builder.Configuration["Administration:ApiBaseUrl"]!)).Services.AddScoped(sp => sp.GetRequiredService<IHttpClientFactory>().CreateClient("Administration"));
        DorvoZa.Identity.Extensions.ConfigurationExtension.ConfigureLocalizationOptions(builder).Services.Configure<DorvoZa.Identity.Options.AppSettings>(builder.Configuration.GetSection("AppSettings")).Configure<DorvoZa.Identity.Options.TwilioOptions>(builder.Configuration.GetSection("Twilio")).AddSingleton<DorvoZa.Identity.AppAutoUpdater.AutoUpdateService>()
            .AddSingleton<DorvoZa.Identity.Providers.IEmailProvider, DorvoZa.Identity.Providers.LoggingEmailProvider>().AddSingleton<DorvoZa.Identity.Providers.ISmsProvider, DorvoZa.Identity.Providers.TwilioSmsProvider>().AddSingleton<DorvoZa.Identity.Providers.IExternalLoginProvider, DorvoZa.Identity.Providers.NativeTokenValidationProviders>();
        builder.Services.AddHttpContextAccessor().AddDbContext<Identity.MwlDBContext>(o => o.UseSqlite(builder.Configuration.GetConnectionString("Mwl"))).AddDbContext<Identity.Connector.Data.IdentityDbContext>(o => o.UseSqlite(builder.Configuration.GetConnectionString("Entitlements")))
            .AddScoped<Identity.Interfaces.IAccountStore, Identity.Stores.AccountStore>().AddScoped<Identity.Interfaces.IClientStore, Identity.Stores.ClientStore>().AddScoped<Identity.Interfaces.ITokenService, Identity.Stores.TokenService>().AddSingleton<Identity.Interfaces.ITokenClaimsService, Identity.Stores.TokenClaimsService>()
            .AddScoped<Identity.Connector.Entitlements.Application.EntitlementService>().AddScoped<DorvoZa.Identity.Components.Requests>().AddScoped<DorvoZa.Identity.Components.Toast>()
            .Configure<SSOServer.Data.Options.AuthenticationOptions>(builder.Configuration.GetSection("SSOServer:Authentication")).Configure<SSOServer.Data.OIDC>(builder.Configuration.GetSection("SSOServer:OIDC")).AddSingleton<SSOServer.Data.DAL.ApplicationStore>()
            .AddSingleton<SSOServer.Services.IJWTService, SSOServer.Services.Implementation.JWTService>().AddSingleton<SSOServer.Services.IOIDCService, SSOServer.Services.Implementation.OIDCService>().AddSingleton<SSOServer.Services.ISessionService, SSOServer.Services.SessionService>();
        DorvoZa.Identity.Settings.GameAddonServer.AddGameAddonServer(builder.Services, builder.Configuration);

        var app = builder.Build();
        using (var scope = app.Services.CreateScope())
        {
            if (userDatabase) scope.ServiceProvider.GetRequiredService<DorvoZa.Identity.IdentityDbContext>().Database.EnsureCreated();
            if (membership) scope.ServiceProvider.GetRequiredService<DorvoZa.Identity.Data.DorvoZaIdentityDbContext>().Database.EnsureCreated();
            scope.ServiceProvider.GetRequiredService<Identity.MwlDBContext>().Database.EnsureCreated();
            scope.ServiceProvider.GetRequiredService<Identity.Connector.Data.IdentityDbContext>().Database.EnsureCreated();
            scope.ServiceProvider.GetRequiredService<DorvoZa.Identity.Database.GameAddonDbContext>().Database.EnsureCreated();
            scope.ServiceProvider.GetRequiredService<DorvoZaWeb.Data.StoreDbContext>().Database.EnsureCreated();
            scope.ServiceProvider.GetRequiredService<DorvoZaWeb.Data.UserDbContext>().Database.EnsureCreated();
        }

        // Kick off translations load concurrently with startup
        _ = app.Services.GetRequiredService<TranslationsHostedService>().StartAsync(CancellationToken.None);

        app.UseForwardedHeaders();
        app.UseMiddleware<SecurityHeadersMiddleware>();
        app.UseMiddleware<RequestLoggingMiddleware>(true);

        app.UseStaticFiles();
        app.UseRequestLocalization();
        app.UseWhen(ctx => ctx.Request.Path.StartsWithSegments("/api/auth"), b => b.UseCors()
            .UseMiddleware<DorvoZa.Identity.DesktopApp.MultiUserAuthMiddleware>(app.Services.GetRequiredService<IHttpClientFactory>().CreateClient(), centralIdentityUrl)
            .UseMiddleware<DorvoZa.Identity.Core.JwtClaimRequirementMiddleware>());
        app.UseWhen(ctx => ctx.Request.Path.StartsWithSegments("/saml"), b => b.UseSession());
        app.UseWhen(ctx => ctx.Request.Path.StartsWithSegments("/Password") || ctx.Request.Path.StartsWithSegments("/Cp") || ctx.Request.Path.StartsWithSegments("/QuickAuth"), b => b.UseMiddleware<Identity.Authentication.HttpsEnforcementMiddleware>());

        await app.Services.GetRequiredService<SingleInstanceOrchestrator>()
            .EnsureClaimOrDelegateAsync(CancellationToken.None);

        CallbackServer.Map(app);
        JwksServer.Map(app);
        DorvoZa.UI.Server.AuthEndpoints.Map(app);
        app.MapControllers();
        DorvoZa.Identity.DesktopApp.DesktopManagementServiceExtensions.MapDesktopManagementEndpoints(app, () => app.Services);
        app.MapPost("/api/authentication-code-receipt", DorvoZa.Identity.Download.Google.AuthenticationCodeReceiptHandler.ReceiveAsync);
        app.MapGet("/api/forum/callback", new DorvoZa.Identity.IdentityAuthService().HandleCallback);
        DorvoZa.Identity.Endpoints.SamlEndpoints.MapSamlEndpoints(app);
        app.MapControllerRoute("identity-web", "{controller}/{action}", constraints: new { controller = "Password|Cp|QuickAuth" });
        Identity.Connector.Entitlements.Api.EntitlementEndpoints.MapEntitlementsEndpoints(app);
        app.UseAntiforgery();
        app.MapStaticAssets();
        app.MapRazorComponents<DorvoZa.Identity.App>().AddInteractiveServerRenderMode();

        app.MapGet("/api/status", async ctx =>
        {
            var orch = app.Services.GetRequiredService<SingleInstanceOrchestrator>();
            var id = app.Services.GetRequiredService<IdentityInstance>();
            var store = app.Services.GetRequiredService<TokenStore>();

            var tok = await store.LoadAsync();

            await ctx.Response.WriteAsJsonAsync(new
            {
                instanceId = id.InstanceId,
                hasLock = orch.HasLock,
                runningAsAdmin = UacElevation.IsAdmin(),
                haveToken = tok.IdToken is not null,
                haveRefresh = tok.RefreshToken is not null
            });
        });
        app.MapGet("/api/settings", ctx =>
        {
            var loc = app.Services.GetRequiredService<Localizer>();

            return ctx.Response.WriteAsJsonAsync(new
            {
                showLogo = loc.ShowLogo,
                logoUrl = loc.LogoUrl
            });
        });

        app.MapPost("/api/login", async (HttpContext httpContext) =>
        {
            var factory = httpContext.RequestServices.GetRequiredService<OidcClientFactory>();
            var client = factory.CreateClient();
            var result = await client.LoginAsync(new LoginRequest());
            if (!result.IsError)
            {
                var verifier = httpContext.RequestServices.GetRequiredService<TokenVerifier>();
                var (signed, exp) = await verifier.SignAndPersistAsync(result.IdentityToken!, result.AccessToken!, result.RefreshToken);
                httpContext.RequestServices.GetRequiredService<IdentityInstance>().BroadcastLoggedIn(signed, exp);
            }
            await httpContext.Response.WriteAsync(result.IsError ? $"error: {result.ErrorDescription}" : "sent: " + (result.AccessToken?[..16] ?? ""), cancellationToken: httpContext.RequestAborted);
        });

        app.MapGet("/api/browser-login", async ctx =>
        {
            var id = app.Services.GetRequiredService<IdentityInstance>();
            var verifier = app.Services.GetRequiredService<TokenVerifier>();

            var loginUrl = $"{id.BaseUrl}/login";

            ctx.Response.Redirect(loginUrl);
        });

        app.MapPost("/api/refresh", async (HttpContext httpContext) =>
        {
            var factory = httpContext.RequestServices.GetRequiredService<OidcClientFactory>();
            var store = httpContext.RequestServices.GetRequiredService<TokenStore>();
            var verifier = httpContext.RequestServices.GetRequiredService<TokenVerifier>();
            var id = httpContext.RequestServices.GetRequiredService<IdentityInstance>();
            var tok = await store.LoadAsync();
            if (string.IsNullOrWhiteSpace(tok.RefreshToken))
            {
                await httpContext.Response.WriteAsync("no refresh token", cancellationToken: httpContext.RequestAborted);
                return;
            }

            var client = factory.CreateClient();
            var result = await client.RefreshTokenAsync(tok.RefreshToken!, cancellationToken: httpContext.RequestAborted);
            if (result.IsError)
            {
                await httpContext.Response.WriteAsync($"error: {result.ErrorDescription}", cancellationToken: httpContext.RequestAborted);
                return;
            }

            // sign+persist rotated tokens
            var (signed, exp) = await verifier.SignAndPersistAsync(result.IdentityToken!, result.AccessToken!, result.RefreshToken);

            // notify all children
            id.BroadcastLoggedIn(signed, exp);

            await httpContext.Response.WriteAsync("refreshed+broadcast ok", cancellationToken: httpContext.RequestAborted);
        });

        app.MapPost("/api/logout-broadcast", async (HttpContext httpContext) =>
        {
            var id = httpContext.RequestServices.GetRequiredService<IdentityInstance>();
            id.BroadcastLoggedOut();
            await httpContext.Response.WriteAsync("broadcast ok", cancellationToken: httpContext.RequestAborted);
        });

        await app.RunAsync();
    }
}
