/*
 * Builds and runs the local identity host: Kestrel listeners, layered configuration, logging,
 * scoped identity services, a license-service supervisor, HTTP endpoints and the Blazor
 * WebAssembly UI. One CancellationTokenSource is shared by a background setup-complete check and
 * by the license supervisor. The supervisor is started after the server reports it has started,
 * when DesktopHost:StartLicenseService is set. It is stopped in the finally block after RunAsync
 * returns. Public sign-on pages are sent as static files with no-store headers so that antiforgery
 * tokens are never replayed from a cache.
 */
using DorvoZa.Identity;
using DorvoZa.Identity.Components;
using DorvoZa.Identity.Features.Administration.Application;
using DorvoZa.Identity.Features.Administration.Infrastructure;
using DorvoZa.Identity.Features.Authentication.Api;
using DorvoZa.Identity.Features.Authentication.Application;
using DorvoZa.Identity.Features.Authentication.Domain;
using DorvoZa.Identity.Features.Authentication.Infrastructure;
using DorvoZa.Identity.Features.Installation.Api;
using DorvoZa.Identity.Features.Installation.Application;
using DorvoZa.Identity.Infrastructure.Configuration;
using DorvoZa.Identity.Infrastructure.Logging;
using System.IO;

var builder = WebApplication.CreateBuilder(args);

var isWindows = OperatingSystem.IsWindows();

builder.WebHost.ConfigureKestrel((context, options) =>
{
    var pipeName = context.Configuration["DesktopShell:IdentityPipeName"];
    // The named pipe is used only on Windows and only when a pipe name is configured; on other
    // systems the setting is ignored.
    if (isWindows && !string.IsNullOrWhiteSpace(pipeName))
    {
        options.ListenNamedPipe(pipeName);
    }

    var identityPort = context.Configuration["Identity:Port"];
    // A positive Identity:Port replaces both default listeners with one localhost listener on that
    // port, with no HTTPS set up here; "0", negative or non-numeric values fall through to the
    // defaults.
    if (int.TryParse(identityPort, out var port) && port > 0)
    {
        options.ListenLocalhost(port);
    }
    else
    {
        // The default ports depend on the OS: Windows gets 7441 for HTTP and 7442 for HTTPS, other
        // systems get 5455 and 5443.
        var https = OperatingSystem.IsWindows() ? 7442 : 5443;
        var http = OperatingSystem.IsWindows() ? 7441 : 5455;


        // dont change to 7441, this port must remain stable for derivative trust/runtime consistency.
        options.ListenLocalhost(http);

        // dont change to 7442, this port must remain stable for derivative trust/runtime consistency.
        options.ListenLocalhost(https, listenOptions =>
        {
            // An explicit CertPath wins; otherwise the certificate is looked for under the
            // resolved DorvoZaIdentity data path, in certs/identity-trust-broker.pfx.
            var certPath = context.Configuration["IdentityAuth:TrustBroker:CertPath"]
                           ?? Path.Combine(DorvoZaIdentityOptions.ResolveDataPath(context.Configuration.GetSection("DorvoZaIdentity")), "certs", "identity-trust-broker.pfx");
            var certPassword = context.Configuration["IdentityAuth:TrustBroker:CertPasswordPlainText"] ?? "<cert-password>";

            try
            {
                // A missing file or any exception while loading the certificate (such as a wrong
                // password or a corrupt file) falls back to UseHttps() with Kestrel's default
                // certificate.
                if (File.Exists(certPath))
                {
                    listenOptions.UseHttps(certPath, certPassword);
                }
                else
                {
                    listenOptions.UseHttps();
                }
            }
            catch
            {
                listenOptions.UseHttps();
            }
        });
    }
});

// Sources added later override earlier ones, so environment variables beat appsettings.local.json,
// which beats the environment file, which beats appsettings.json; only the base file is required.
builder.Configuration
    .AddJsonFile("appsettings.json", optional: false, reloadOnChange: true)
    .AddJsonFile($"appsettings.{builder.Environment.EnvironmentName}.json", optional: true, reloadOnChange: true)
    .AddJsonFile("appsettings.local.json", optional: true, reloadOnChange: false)
    .AddEnvironmentVariables();

// The default providers are removed, so only the console and the rolling file provider receive log
// output.
builder.Logging.ClearProviders();
builder.Logging.AddConsole();
builder.Logging.SetMinimumLevel(LogLevel.Information);
// Route all DorvoZa.Identity log categories into the rotating .log file so that
// authentication events appear alongside console output (written to the same log directory).
builder.Logging.Services.AddSingleton<ILoggerProvider, RollingFileLoggerProvider>();

// Microsoft and System are raised to Warning, but the more specific hosting and Kestrel prefixes
// below take precedence for their own categories and keep them at Information.
builder.Logging.AddFilter("Microsoft", LogLevel.Warning);
builder.Logging.AddFilter("System", LogLevel.Warning);
builder.Logging.AddFilter("Microsoft.AspNetCore.Hosting", LogLevel.Information);
builder.Logging.AddFilter("Microsoft.AspNetCore.Server.Kestrel", LogLevel.Information);
builder.Logging.AddFilter("Microsoft.AspNetCore.Hosting.Diagnostics", LogLevel.Information);

builder.Services.AddRazorComponents()
    .AddInteractiveWebAssemblyComponents();

builder.Services.AddHttpClient();
builder.Services.AddResponseCompression();

// Local-first management plane APIs used by desktop shell and future account UI.
builder.Services.Configure<DorvoZa.Identity.Infrastructure.Configuration.DorvoZaIdentityOptions>(
    builder.Configuration.GetSection("DorvoZaIdentity"));
builder.Services.Configure<IdentityAuthOptions>(
    builder.Configuration.GetSection("IdentityAuth"));
builder.Services.AddScoped<IInstallationService, InstallationService>();
builder.Services.AddScoped<IOAuthAuthenticationService, OAuthAuthenticationService>();
builder.Services.AddScoped<IForceChangeCompletionService, ForceChangeCompletionService>();
builder.Services.AddScoped<IAccountBootstrapService, AccountBootstrapService>();
builder.Services.AddScoped<IBootstrapOperatorStore, BootstrapOperatorStore>();
builder.Services.AddScoped<IPasswordCredentialStore, PasswordCredentialStore>();
builder.Services.AddScoped<IPasswordPepperRotationStore, PasswordPepperRotationStore>();
builder.Services.AddScoped<IPasswordPepperRotationService, PasswordPepperRotationService>();
builder.Services.AddScoped<IPasswordHashingService, Argon2PasswordHashingService>();
builder.Services.AddScoped<IUserManagementService, UserManagementService>();
builder.Services.AddSingleton<IAccessTokenRevocationRegistry, AccessTokenRevocationRegistry>();
builder.Services.AddSingleton<DorvoZa.Identity.Features.Authentication.Infrastructure.OpenIddictWorkerManagementClient>();
builder.Services.AddHostedService<DorvoZa.Identity.Features.Authentication.Infrastructure.OpenIddictWorkerRegistrationService>();

// Interactive-client OIDC (OAuth code + PKCE) service for desktop and browser flows.
builder.Services.AddScoped<IInteractiveClientService, InteractiveClientService>();

// Browser sign-in: MVC controller/Razor pages powering OAuth+PKCE interactive flows.
// Prefer the canonical pages path and alias the legacy path for compatibility.
builder.Services.AddControllersWithViews()
    .AddRazorOptions(options =>
    {
        // Each Insert(0) goes to the front, so the features/authentication location ends up
        // searched first, then /Pages/Account, then the default MVC locations.
        options.ViewLocationFormats.Insert(0, "/Pages/Account/{0}.cshtml");
        options.ViewLocationFormats.Insert(0, "/features/authentication/Pages/Account/{0}.cshtml");
    });
builder.Services.AddScoped<Microsoft.AspNetCore.Mvc.ViewFeatures.ITempDataProvider, Microsoft.AspNetCore.Mvc.ViewFeatures.CookieTempDataProvider>();
// Each request scope gets a new PublicSignOnPageState, built from
// AssetTransitionCoordinator.IsPublicSignOnPageStateCurrent.
builder.Services.AddScoped<IPublicSignOnPageState>(_ =>
    new PublicSignOnPageState(AssetTransitionCoordinator.IsPublicSignOnPageStateCurrent));
builder.Services.AddScoped<IDesktopRestartService, DesktopRestartService>();
builder.Services.AddSingleton<KestrelCertificateOperations>();

// Ensure degraded deployments fail clearly at runtime boundaries instead of breaking process startup.
builder.Services.AddSingleton<NotDeployedLicenseValidationService>();
// The interface is resolved to the same singleton instance as the concrete registration, not to a
// second copy.
builder.Services.AddSingleton<ILicenseValidationService>(sp => sp.GetRequiredService<NotDeployedLicenseValidationService>());
// The license service's files live in a LicenseService folder under the same data path used for
// the trust-broker certificate.
builder.Services.AddSingleton<DesktopLicenseServicePaths>(sp =>
    new DesktopLicenseServicePaths(
        Path.Combine(DorvoZaIdentityOptions.ResolveDataPath(builder.Configuration.GetSection("DorvoZaIdentity")), "LicenseService")));
builder.Services.AddSingleton<DesktopLicenseServiceSupervisor>(sp =>
    new DesktopLicenseServiceSupervisor(
        sp.GetRequiredService<DesktopLicenseServicePaths>(),
        sp.GetRequiredService<ILogger<DesktopLicenseServiceSupervisor>>()));

var app = builder.Build();

var cancellationTokenSource = new CancellationTokenSource();
// The check starts before the server runs. It is not awaited here but in the finally block at
// shutdown.
var installationCheckTask = StartInstallationCheckIfReadyAsync(app, cancellationTokenSource.Token);
var licenseSupervisor = app.Services.GetRequiredService<DesktopLicenseServiceSupervisor>();
// A missing DesktopHost section yields a default DesktopHostOptions instead of null.
var desktopHostOptions = builder.Configuration.GetSection("DesktopHost").Get<DesktopHostOptions>() ?? new DesktopHostOptions();
if (desktopHostOptions.StartLicenseService)
{
    // Registering on ApplicationStarted defers the start until the server is listening. The
    // returned task is discarded, so a failure there does not stop the host.
    _ = app.Lifetime.ApplicationStarted.Register(() =>
    {
        _ = licenseSupervisor.EnsureRunningAsync(cancellationTokenSource.Token);
    });
}

app.UseResponseCompression();

// The installation guard runs ahead of the exception handler, static files and every mapped
// endpoint, so it sees each request except those handled by response compression first.
app.UseMiddleware<DorvoZa.Identity.Features.Installation.Api.SignOnInstallationGuardMiddleware>();

if (app.Environment.IsDevelopment())
{
    app.UseWebAssemblyDebugging();
}
else
{
    // Outside Development, unhandled exceptions are re-executed against /Error in a fresh DI
    // scope, and HSTS headers are added.
    app.UseExceptionHandler("/Error", createScopeForErrors: true);
    app.UseHsts();
}

app.UseHttpsRedirection();
app.UseStaticFiles();
app.UseAntiforgery();

app.MapInstallationEndpoints();
app.MapAuthenticationEndpoints();
app.MapAdministrationEndpoints();
app.MapAccessTokenRevocationEndpoints(builder.Configuration);
app.MapGet("/health/identity", () => Results.Ok(new { status = "ok", service = "DorvoZa.Identity" }))
    .WithTags("Health");
if (OperatingSystem.IsWindows())
{
    // The task manager service is resolved once from the root provider and captured by the
    // handler, so every request uses the same instance.
    var identityTaskManagerService = app.Services.GetRequiredService<IIdentityTaskManagerService>();
    app.MapGet("/api/processes/identity", async (CancellationToken cancellationToken) =>
    {
        var snapshots = await identityTaskManagerService.GetIdentitySnapshotsAsync(cancellationToken);
        return Results.Ok(snapshots);
    })
    .WithTags("Processes");
}

// Interactive OIDC (code + PKCE) flow endpoints for native desktop and browser clients.
app.MapInteractiveClientEndpoints();
app.MapPost("/internal/desktop-license-service/supervise-installed", async (CancellationToken ct) =>
    {
        // forceRestart false asks the supervisor to make sure the installed service is running
        // without restarting it. A false result becomes a problem-details response, while true
        // returns 200 with status "running".
        var running = await licenseSupervisor.EnsureInstalledRunningAsync(forceRestart: false, ct);
        return running
            ? Results.Ok(new { status = "running" })
            : Results.Problem("License service restart was requested but did not become healthy.");
    })
    .RequireAuthorization(AdministrationPolicyNames.AdministratorOrOversight);
app.MapPost("/internal/desktop-license-service/restart", async (CancellationToken ct) =>
    {
        // Unlike supervise-installed, this forces a restart of the managed process before checking
        // that it is healthy.
        var running = await licenseSupervisor.EnsureRunningAsync(forceRestart: true, ct);
        return running
            ? Results.Ok(new { status = "running" })
            : Results.Problem("License service restart was requested but did not become healthy.");
    })
    .RequireAuthorization(AdministrationPolicyNames.AdministratorOrOversight);
app.MapPost("/internal/desktop-license-service/stop", async (CancellationToken ct) =>
    {
        await licenseSupervisor.StopManagedProcessAsync(ct);
        // The reply does not depend on the outcome of the stop; it reports only that a stop was
        // requested.
        return Results.Ok(new { status = "stop-requested" });
    })
    .RequireAuthorization(AdministrationPolicyNames.AdministratorOrOversight);

// Pages with dynamic forms (email fields, password fields, antiforgery tokens) must NOT be
// cached — a stale cached response replays an old antiforgery token, producing HTTP 400 on POST.
// Static assets (images, CSS, fonts) are intentionally excluded and handled by app.UseStaticFiles().
app.MapGet("/signon", context =>
    {
        // The redirect is temporary (302), so clients do not cache /signon as permanently pointing
        // at /signon/login.
        context.Response.Redirect("/signon/login", permanent: false);
        return Task.CompletedTask;
    })
    .AllowAnonymous()
    .WithTags("Pages");

const string noStoreCacheControl = "no-store, no-cache, must-revalidate, max-age=0";
const string noCachePragma = "no-cache";

// The group uses an empty prefix, so it adds no path segment and only applies anonymous access and
// the Pages tag to each route mapped on it.
var publicSignOnNoStorePages = app.MapGroup("")
    .AllowAnonymous()
    .WithTags("Pages");
publicSignOnNoStorePages.MapGet("/login", async context =>
    {
        context.Response.Headers.CacheControl = noStoreCacheControl;
        context.Response.Headers.Pragma = noCachePragma;
        // Each page is streamed from WebRootPath. Its headers are set before SendFileAsync because
        // headers cannot change once the body has started.
        await context.Response.SendFileAsync(Path.Combine(app.Environment.WebRootPath, "signon.html"));
    });
publicSignOnNoStorePages.MapGet("/source", async context =>
    {
        context.Response.Headers.CacheControl = noStoreCacheControl;
        context.Response.Headers.Pragma = noCachePragma;
        await context.Response.SendFileAsync(Path.Combine(app.Environment.WebRootPath, "account", "select-trust-broker.html"));
    });
publicSignOnNoStorePages.MapGet("/account-recovery", async context =>
    {
        context.Response.Headers.CacheControl = noStoreCacheControl;
        context.Response.Headers.Pragma = noCachePragma;
        await context.Response.SendFileAsync(Path.Combine(app.Environment.WebRootPath, "account-recovery.html"));
    });
publicSignOnNoStorePages.MapGet("/logged-out", async context =>
    {
        context.Response.Headers.CacheControl = noStoreCacheControl;
        context.Response.Headers.Pragma = noCachePragma;
        await context.Response.SendFileAsync(Path.Combine(app.Environment.WebRootPath, "logged-out.html"));
    });
publicSignOnNoStorePages.MapGet("/forgot-username", async context =>
    {
        context.Response.Headers.CacheControl = noStoreCacheControl;
        context.Response.Headers.Pragma = noCachePragma;
        await context.Response.SendFileAsync(Path.Combine(app.Environment.WebRootPath, "forgot-username.html"));
    });
publicSignOnNoStorePages.MapGet("/reset-password", async context =>
    {
        context.Response.Headers.CacheControl = noStoreCacheControl;
        context.Response.Headers.Pragma = noCachePragma;
        await context.Response.SendFileAsync(Path.Combine(app.Environment.WebRootPath, "reset-password.html"));
    });
publicSignOnNoStorePages.MapGet("/archived", async context =>
    {
        context.Response.Headers.CacheControl = noStoreCacheControl;
        context.Response.Headers.Pragma = noCachePragma;
        await context.Response.SendFileAsync(Path.Combine(app.Environment.WebRootPath, "account", "archived.html"));
    });

// Routes in this group, such as /forced-change, need the AdministratorOrOversight policy and are
// otherwise served like the public pages.
var protectedBrowserNoStorePages = app.MapGroup("")
    .RequireAuthorization(AdministrationPolicyNames.AdministratorOrOversight)
    .WithTags("Pages");
protectedBrowserNoStorePages.MapGet("/forced-change", async context =>
    {
        context.Response.Headers.CacheControl = noStoreCacheControl;
        context.Response.Headers.Pragma = noCachePragma;
        await context.Response.SendFileAsync(Path.Combine(app.Environment.WebRootPath, "forced-change.html"));
    });

app.MapRazorComponents<App>()
    .AddInteractiveWebAssemblyRenderMode()
    .AddAdditionalAssemblies(typeof(DorvoZa.Identity.Features.Installation.Pages.Index).Assembly);

try
{
    await app.RunAsync();
}
finally
{
    // The managed license process is stopped while the token is still live, and only then
    // cancelled, so the stop request itself is not cut short.
    await licenseSupervisor.StopManagedProcessAsync(cancellationTokenSource.Token);
    cancellationTokenSource.Cancel();
    // Waiting here lets the setup check finish or observe cancellation. Any exception, including
    // OperationCanceledException, is swallowed so shutdown can complete.
    try { await installationCheckTask; } catch { }
}

static Task<bool> StartInstallationCheckIfReadyAsync(WebApplication app, CancellationToken cancellationToken)
{
    // An already-cancelled token returns false at once instead of queuing work that Task.Run would
    // only mark as cancelled.
    if (cancellationToken.IsCancellationRequested)
        return Task.FromResult(false);

    return Task.Run(async () =>
    {
        // IInstallationService is registered as scoped, so a scope is created and disposed around
        // the single call instead of resolving it from the root provider.
        using var scope = app.Services.CreateScope();
        var service = scope.ServiceProvider.GetRequiredService<IInstallationService>();
        return await service.IsSetupCompleteAsync(cancellationToken);
    }, cancellationToken);
}
