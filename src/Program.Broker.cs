/*
 * Main starts one ASP.NET Core host that carries the local identity broker and many server
 * components in a single process. It stores the raw arguments and detected locale in environment
 * variables, configures Kestrel with a plain callback port and a TLS port using the generated
 * localhost certificate, registers services, builds the app and creates missing database schemas.
 * The pipeline adds logging, static files and path-scoped branches, one of which answers 403 to
 * non-loopback callers of the broker routes. The single-instance orchestrator runs its claim step
 * before endpoints are mapped and the host starts listening.
 */
using DorvoZa.Database;
using DorvoZa.Db;
using DorvoZa.Identity.AppAutoUpdater;
using DorvoZa.Identity.Auth;
using DorvoZa.Identity.Components;
using DorvoZa.Identity.Configuration;
using DorvoZa.Identity.Core;
using DorvoZa.Identity.Data;
using DorvoZa.Identity.Data.Db;
using DorvoZa.Identity.Database;
using DorvoZa.Identity.DesktopApp;
using DorvoZa.Identity.Download.Google;
using DorvoZa.Identity.Endpoints;
using DorvoZa.Identity.Extensions;
using DorvoZa.Identity.Features.Administration.Application;
using DorvoZa.Identity.Logging;
using DorvoZa.Identity.Options;
using DorvoZa.Identity.Os;
using DorvoZa.Identity.Protocol;
using DorvoZa.Identity.Providers;
using DorvoZa.Identity.Redirects;
using DorvoZa.Identity.Saml;
using DorvoZa.Identity.Security;
using DorvoZa.Identity.Services;
using DorvoZa.Identity.Settings;
using DorvoZa.Identity.Stores;
using DorvoZa.Identity.TimeClock;
using DorvoZa.Identity.Tls;
using DorvoZa.Identity.Ui;
using DorvoZa.Infrastructure.Data;
using DorvoZa.Settings;
using DorvoZa.UI.Server;
using DorvoZaWeb.Data;
using DorvoZaWeb.Models;
using DorvoZaWeb.Services;
using Duende.IdentityModel.OidcClient;
using Identity;
using Identity.Authentication;
using Identity.Connector.Entitlements.Api;
using Identity.Connector.Entitlements.Application;
using Identity.Interfaces;
using Identity.Stores;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.EntityFrameworkCore;
using SSOServer.Data;
using SSOServer.Data.DAL;
using SSOServer.Data.Options;
using SSOServer.Services;
using SSOServer.Services.Implementation;
using SyriRix.Api.Services;
using App = DorvoZa.Identity.App;
using DeviceFlowStore = DorvoZa.Identity.DeviceFlowStore;
using EntitlementsDbContext = Identity.Connector.Data.IdentityDbContext;
using IdentityAuthService = DorvoZa.Identity.IdentityAuthService;
using IdentityDbContext = DorvoZa.Identity.IdentityDbContext;
using LoginRequest = Duende.IdentityModel.OidcClient.LoginRequest;

public partial class Program
{
    public static async Task Main(string[] args)
    {
        // capture args for UI restart
        Environment.SetEnvironmentVariable("DORVOZA_IDENTITY_ORIGINAL_ARGS", string.Join("\u0001", args));
        // Detect locale early and make available to UI subsystem
        var locale = LocaleDetector.Detect();
        // The locale is published before settings, config or any service is created, so everything
        // built later can read it from the environment.
        Environment.SetEnvironmentVariable(UiSettings.LocaleEnv, locale);
        var settings = UiSettings.Load();
        var config = OidcConfig.Load();
        // This port serves both the TLS listener and the SingleInstanceOrchestrator factory below.
        var httpsPort = config.HttpsPort;
        // Registered below as a ready instance, so every resolve, in CallbackServer, the API
        // routes and the orchestrator factory, gets this one object.
        var id = new IdentityInstance();
        var builder = WebApplication.CreateBuilder(args);

        builder.WebHost.ConfigureKestrel(o =>
        {
            // Both listeners bind every interface, the callback port without TLS; access to the
            // broker's own routes is narrowed to loopback callers by a path branch further down,
            // not here.
            o.ListenAnyIP(IpcEndpoints.CallbackPort);
            o.ListenAnyIP(httpsPort, cfg =>
            {
                cfg.Protocols = HttpProtocols.Http2 | HttpProtocols.Http1;
                // The ConfigureKestrel callback is synchronous, so the certificate task is waited
                // on with GetAwaiter().GetResult(), and any exception from it propagates out of
                // server configuration.
                cfg.UseHttps(new DevCertLoader().LoadOrCreateAsync().GetAwaiter().GetResult());
            });
        });

        builder.Services.AddSingleton<IdentityInstance>(id);

        builder.Services.AddSingleton<OidcClientFactory>();

        builder.Services.AddSingleton<RefreshKeyProvider>();

        builder.Services.AddSingleton<TokenStore>();

        builder.Services.AddSingleton<TokenVerifier>();

        builder.Services.AddSingleton<UiSettings>(settings);

        // Desktop app's web-service session (/auth)
        builder.Services.AddSingleton<TempAuthTicketService>();
        // Pairs with AuthEndpoints.Map after build: this step registers its services, that one its
        // routes.
        AuthEndpoints.AddAuthEndpoints(builder.Services);

        // Localization
        builder.Services.AddSingleton<Localizer>();
        builder.Services.AddSingleton<TranslationsState>();
        builder.Services.AddSingleton<TranslationsHostedService>();
        // The hosted-service entry resolves the same singleton, so the manual StartAsync after
        // build and the host's own start in RunAsync act on one instance.
        builder.Services.AddHostedService(sp => sp.GetRequiredService<TranslationsHostedService>());

        builder.Services.AddSingleton<SingleInstanceOrchestrator>(sp =>
            new SingleInstanceOrchestrator(sp.GetRequiredService<IdentityInstance>(), httpsPort));

        // Controllers and outgoing HTTP clients
        builder.Services.AddControllersWithViews();
        builder.Services.AddHttpClient();

        // Bearer tokens of the upstream provider
        builder.Services.AddAuthentication().AddJwtBearer(o =>
        {
            // The audience checked in tokens is the OIDC client id.
            o.Authority = config.Authority;
            o.Audience = config.ClientId;
            // Metadata may be fetched over plain HTTP. With MapInboundClaims false, claim names
            // stay as in the token, so "sub" and "role" work directly as name and role types, and
            // SaveToken keeps the raw bearer token in the authentication properties.
            o.RequireHttpsMetadata = false;
            o.MapInboundClaims = false;
            o.SaveToken = true;
            o.TokenValidationParameters.NameClaimType = "sub";
            o.TokenValidationParameters.RoleClaimType = "role";
        });

        // KoiMaster keys in Vault
        builder.Services.AddScoped<IKeyVaultService, KeyVaultService>();

        // EMS time clock on MariaDB
        DbSettings.ConnectionString = builder.Configuration.GetConnectionString("Ems");
        builder.Services.AddSingleton<IDbContextConnection, DbContextConnection>();
        builder.Services.AddScoped<ITimeClockManager, TimeClockManager>();

        // Server parts behind a setting
        var userDatabase = builder.Configuration.GetValue<bool>("UserDatabase:Enabled");
        var membership = builder.Configuration.GetValue<bool>("Membership:Enabled");
        if (userDatabase)
            UserDatabase.AddUserDatabase(builder.Services, builder.Configuration.GetConnectionString("UserDatabase")!);
        if (membership)
            MembershipServer.AddMembershipServer(builder.Services, builder.Configuration);

        // Device-code store
        builder.Services.AddSingleton<DeviceFlowStore>();

        // Store API
        builder.Services.AddDbContext<StoreDbContext>(o => o.UseSqlite(builder.Configuration.GetConnectionString("Store")));
        builder.Services.AddDbContext<UserDbContext>(o => o.UseSqlite(builder.Configuration.GetConnectionString("StoreUsers")));
        builder.Services.AddScoped<StoreService>();
        builder.Services.Configure<SetupOptions>(builder.Configuration.GetSection("Setup"));

        // Desktop management API (/api/auth)
        var centralIdentityUrl = builder.Configuration["CentralIdentityUrl"]!;
        // Allows every origin, header and method, and takes effect in the /api/auth branch, where
        // UseCors is added.
        builder.Services.AddCors(o => o.AddDefaultPolicy(p => p.AllowAnyOrigin().AllowAnyHeader().AllowAnyMethod()));
        builder.Services.AddSingleton<IJwtClaimRequirementService, JwtClaimRequirementService>();
        // The singleton gets one HttpClient, created with it and kept for its lifetime.
        builder.Services.AddSingleton<IDesktopAuthService>(sp =>
            new DesktopAuthService(sp.GetRequiredService<IHttpClientFactory>().CreateClient(), centralIdentityUrl));

        // SAML identity provider and redirect clients
        builder.Services.Configure<TenantSettings>(builder.Configuration.GetSection("Tenant"));
        builder.Services.Configure<RedirectSettings>(builder.Configuration.GetSection("Redirects"));
        builder.Services.AddSingleton<SamlServiceProviderStore>();
        // The store is registered once as itself and forwarded to both interfaces, so all three
        // resolve to one object sharing its state; RedirectService is exposed the same way.
        builder.Services.AddSingleton<ISamlServiceProviderStore>(sp => sp.GetRequiredService<SamlServiceProviderStore>());
        builder.Services.AddSingleton<IServiceProviderMetadataResolver>(sp => sp.GetRequiredService<SamlServiceProviderStore>());
        builder.Services.AddSingleton<RedirectService>();
        builder.Services.AddSingleton<IRedirectService>(sp => sp.GetRequiredService<RedirectService>());
        builder.Services.AddSingleton<SamlCertificateProvider>();
        builder.Services.AddDistributedMemoryCache();
        // Session data lives in the in-memory cache and is lost when the process ends; session
        // middleware runs only on /saml paths.
        builder.Services.AddSession();

        // Razor components, administration policies and API
        builder.Services.AddRazorComponents().AddInteractiveServerComponents();
        builder.Services.AddCascadingAuthenticationState();
        builder.Services.AddAuthorization(o =>
        {
            // A policy is met by any one of its listed roles: MainTainerOnly needs Oversight, the
            // other two also accept Partner or Administrator; for bearer callers roles come from
            // the "role" claim set above.
            o.AddPolicy(AdministrationPolicyNames.MainTainerOnly, p =>
                p.RequireRole(AdministrationRoles.Oversight));
            o.AddPolicy(AdministrationPolicyNames.PartnerOrOversight, p =>
                p.RequireRole(AdministrationRoles.Partner, AdministrationRoles.Oversight));
            o.AddPolicy(AdministrationPolicyNames.AdministratorOrOversight, p =>
                p.RequireRole(AdministrationRoles.Administrator, AdministrationRoles.Oversight));
        });
        builder.Services.AddHttpClient("Administration", c =>
            c.BaseAddress = new Uri(builder.Configuration["Administration:ApiBaseUrl"]!));
        // Constructors asking for a plain HttpClient get this Administration client, unless a
        // later registration of HttpClient replaces it.
        builder.Services.AddScoped(sp => sp.GetRequiredService<IHttpClientFactory>().CreateClient("Administration"));

        // Request localisation; e-mail, SMS and external-login providers
        ConfigurationExtension.ConfigureLocalizationOptions(builder);
        builder.Services.Configure<AppSettings>(builder.Configuration.GetSection("AppSettings"));
        builder.Services.Configure<TwilioOptions>(builder.Configuration.GetSection("Twilio"));
        builder.Services.AddSingleton<AutoUpdateService>();
        builder.Services.AddSingleton<IEmailProvider, LoggingEmailProvider>();
        builder.Services.AddSingleton<ISmsProvider, TwilioSmsProvider>();
        builder.Services.AddSingleton<IExternalLoginProvider, NativeTokenValidationProviders>();

        // Identity web: password reset, QuickAuth, entitlements
        builder.Services.AddHttpContextAccessor();
        builder.Services.AddDbContext<MwlDBContext>(o => o.UseSqlite(builder.Configuration.GetConnectionString("Mwl")));
        // EntitlementsDbContext and IdentityDbContext are aliases for two different classes of the
        // same name in other namespaces; the aliases at the top decide which one each name means.
        builder.Services.AddDbContext<EntitlementsDbContext>(o =>
            o.UseSqlite(builder.Configuration.GetConnectionString("Entitlements")));
        builder.Services.AddScoped<IAccountStore, AccountStore>();
        builder.Services.AddScoped<IClientStore, ClientStore>();
        builder.Services.AddScoped<ITokenService, TokenService>();
        builder.Services.AddSingleton<ITokenClaimsService, TokenClaimsService>();
        builder.Services.AddScoped<EntitlementService>();
        builder.Services.AddScoped<Requests>();
        builder.Services.AddScoped<Toast>();

        // SSOServer
        builder.Services.Configure<AuthenticationOptions>(builder.Configuration.GetSection("SSOServer:Authentication"));
        builder.Services.Configure<OIDC>(builder.Configuration.GetSection("SSOServer:OIDC"));
        builder.Services.AddSingleton<ApplicationStore>();
        builder.Services.AddSingleton<IJWTService, JWTService>();
        builder.Services.AddSingleton<IOIDCService, OIDCService>();
        builder.Services.AddSingleton<ISessionService, SessionService>();

        // Game-addon account server
        GameAddonServer.AddGameAddonServer(builder.Services, builder.Configuration);

        var app = builder.Build();

        // Database schemas of the joined parts
        using (var scope = app.Services.CreateScope())
        {
            // Contexts are scoped, so they are resolved from a scope disposed after this block;
            // EnsureCreated makes a database and its tables only when absent and changes no
            // existing schema, and the two flag checks mirror the registrations above.
            if (userDatabase)
                scope.ServiceProvider.GetRequiredService<IdentityDbContext>().Database.EnsureCreated();
            if (membership)
                scope.ServiceProvider.GetRequiredService<DorvoZaIdentityDbContext>().Database.EnsureCreated();
            scope.ServiceProvider.GetRequiredService<MwlDBContext>().Database.EnsureCreated();
            scope.ServiceProvider.GetRequiredService<EntitlementsDbContext>().Database.EnsureCreated();
            scope.ServiceProvider.GetRequiredService<GameAddonDbContext>().Database.EnsureCreated();
            scope.ServiceProvider.GetRequiredService<StoreDbContext>().Database.EnsureCreated();
            scope.ServiceProvider.GetRequiredService<UserDbContext>().Database.EnsureCreated();
        }

        // Kick off translations load concurrently with startup
        _ = app.Services.GetRequiredService<TranslationsHostedService>().StartAsync(CancellationToken.None);

        // Runs first so any scheme or remote-address rewrite it applies is seen by everything
        // after it, including the loopback test.
        app.UseForwardedHeaders();
        app.UseMiddleware<SecurityHeadersMiddleware>();
        // The true argument fills the constructor's enabled parameter; placed before the branches,
        // its timing covers their 403 replies and every endpoint.
        app.UseMiddleware<RequestLoggingMiddleware>(true);

        // A request matching a static file is answered here and goes no further.
        app.UseStaticFiles();
        app.UseRequestLocalization();

        // Middleware of the joined parts, each on its own path branch
        app.UseWhen(ctx => ctx.Request.Path.StartsWithSegments("/api/auth"), b => b
            .UseCors()
            .UseMiddleware<MultiUserAuthMiddleware>(
                app.Services.GetRequiredService<IHttpClientFactory>().CreateClient(), centralIdentityUrl)
            .UseMiddleware<JwtClaimRequirementMiddleware>());
        // Like the other UseWhen branches, this one rejoins the main pipeline after its
        // middleware, so matching requests still reach their endpoints.
        app.UseWhen(ctx => ctx.Request.Path.StartsWithSegments("/saml"), b => b.UseSession());
        // Prefix tests are segment-based and ignore case: "/password/reset" matches "/Password",
        // "/Passwords" does not.
        app.UseWhen(ctx => ctx.Request.Path.StartsWithSegments("/Password")
                || ctx.Request.Path.StartsWithSegments("/Cp")
                || ctx.Request.Path.StartsWithSegments("/QuickAuth"),
            b => b.UseMiddleware<HttpsEnforcementMiddleware>());
        // The broker's own routes answer callers on this machine only
        app.UseWhen(ctx => (ctx.Request.Path.StartsWithSegments("/api/status")
                || ctx.Request.Path.StartsWithSegments("/api/login")
                || ctx.Request.Path.StartsWithSegments("/api/refresh")
                || ctx.Request.Path.StartsWithSegments("/api/logout-broadcast")
                || ctx.Request.Path.StartsWithSegments("/callback"))
                && !(ctx.Connection.RemoteIpAddress is { } ip
                    && System.Net.IPAddress.IsLoopback(ip.IsIPv4MappedToIPv6 ? ip.MapToIPv4() : ip)),
            b => b.Run(ctx => { ctx.Response.StatusCode = StatusCodes.Status403Forbidden; return Task.CompletedTask; }));

        // Awaited before any route is mapped and before listening begins; its HasLock value is
        // what /api/status and the WhoAmI message report.
        await app.Services.GetRequiredService<SingleInstanceOrchestrator>()
            .EnsureClaimOrDelegateAsync(CancellationToken.None);

        CallbackServer.Map(app);
        JwksServer.Map(app);

        // Routes of the joined parts
        AuthEndpoints.Map(app);
        app.MapControllers();
        // The provider is passed as a delegate over the root app.Services, read when the endpoints
        // need it.
        DesktopManagementServiceExtensions.MapDesktopManagementEndpoints(app, () => app.Services);
        app.MapPost("/api/authentication-code-receipt", AuthenticationCodeReceiptHandler.ReceiveAsync);
        // One IdentityAuthService is created here, and its HandleCallback serves every request to
        // this route.
        app.MapGet("/api/forum/callback", new IdentityAuthService().HandleCallback);
        SamlEndpoints.MapSamlEndpoints(app);
        // Conventional {controller}/{action} route for the identity-web controllers, the
        // controller value filtered by the regular-expression constraint.
        app.MapControllerRoute("identity-web", "{controller}/{action}", constraints: new { controller = "Password|Cp|QuickAuth" });
        EntitlementEndpoints.MapEntitlementsEndpoints(app);
        // In WebApplication endpoints run after all Use middleware, so antiforgery still runs
        // before the Razor component endpoints, which need it, despite following the Map calls.
        app.UseAntiforgery();
        app.MapStaticAssets();
        // App is the alias for DorvoZa.Identity.App, rendered as the root component in interactive
        // server mode.
        app.MapRazorComponents<App>().AddInteractiveServerRenderMode();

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

        // Runs the OIDC login with a client from the factory; on success the tokens are signed and
        // persisted, then broadcast with the signed value and expiry. The status code is not set,
        // so callers tell outcomes apart by the "error:" or "sent:" prefix, the latter followed by
        // the access token's first 16 characters.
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

            // The redirect target is the instance's BaseUrl with /login appended.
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
            // A missing or blank refresh token ends the call with a text reply and no upstream
            // request.
            if (string.IsNullOrWhiteSpace(tok.RefreshToken))
            {
                await httpContext.Response.WriteAsync("no refresh token", cancellationToken: httpContext.RequestAborted);
                return;
            }

            var client = factory.CreateClient();
            var result = await client.RefreshTokenAsync(tok.RefreshToken!, cancellationToken: httpContext.RequestAborted);
            // On a provider error nothing is signed or persisted, so stored tokens stay as they
            // were.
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

        // Only broadcasts the logout; stored tokens remain, whereas the FlushTokens callback
        // message clears them.
        app.MapPost("/api/logout-broadcast", async (HttpContext httpContext) =>
        {
            var id = httpContext.RequestServices.GetRequiredService<IdentityInstance>();
            id.BroadcastLoggedOut();
            await httpContext.Response.WriteAsync("broadcast ok", cancellationToken: httpContext.RequestAborted);
        });

        // Starts hosted services and listens until shutdown; callback messages that end the
        // process call Environment.Exit, so in those cases this await never returns.
        await app.RunAsync();
    }
}
