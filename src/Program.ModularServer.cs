// Program.cs – DorvoZa Identity Server entry point
using System.Runtime.InteropServices;
using DorvoZa.Identity;
using DorvoZa.Identity.Admin;
using DorvoZa.Identity.AppHub;
using DorvoZa.Identity.AutoUpdate;
using DorvoZa.Identity.License;
using DorvoZa.Identity.Migration;
using DorvoZa.Identity.OAuth;
using DorvoZa.Identity.OpenIddict;
using DorvoZa.Identity.Self;
using Microsoft.AspNetCore.Server.Kestrel.Core;

// Builds and runs a web host. Port 443 serves HTTPS over HTTP/1, 2 and 3 with a certificate from a
// singleton manager, and port 80 connections go to a TCP forwarding handler. Feature modules and
// Razor pages are registered, then the middleware pipeline is assembled and endpoints are mapped.
// After startup, a callback reads settings XML from a located database, counts its Lane elements
// and asks the auth service for unresolved users. It prints up to ten of them and may email the
// first one to an admin in the background.
var builder = WebApplication.CreateBuilder(args);

// ── Services ──────────────────────────────────────────────────────
builder.Services.AddSingleton<SelfSignedCertManager>();

builder.Services.Configure<KestrelServerOptions>(opts =>
{
    // Resolving from ApplicationServices works because Kestrel options are applied after the
    // container is built, so the singleton manager registered above is available here.
    var certManager = opts.ApplicationServices.GetRequiredService<SelfSignedCertManager>();

    opts.ListenAnyIP(443, lo =>
    {
        lo.Protocols = HttpProtocols.Http1AndHttp2AndHttp3;
        lo.UseHttps(certManager.GetCertificate());
    });

    opts.ListenAnyIP(80, lo =>
    {
        lo.Protocols = HttpProtocols.Http1;
        // A connection handler on this endpoint takes the raw connection, so port 80 traffic does
        // not pass through the middleware pipeline below.
        lo.UseConnectionHandler<TcpForwardingConnectionHandler>();
    });
});
builder.Services.AddHttpForwardingRegistry();
builder.Services.AddDorvoZaSelfManagement(builder.Configuration);
builder.Services.AddDorvoZaAuth(opts =>
{
    opts.SignOnResolver = null;
    opts.CookieOptions.HttpOnly = true;

    opts.EnableLdap = false;
    opts.EnableMigratedUserLogin = false;
    opts.EnableLorisIntegration = false;
    opts.EnableStockpileIntegration = false;
    opts.EnableSiteAdmin = false;
});
builder.Services.AddDorvoZaOAuth(builder.Configuration);
builder.Services.AddOpenIddictServer(builder.Environment);
builder.Services.AddLicenseAndAppHub();
builder.Services.AddAdminPanel();
builder.Services.AddAutoUpdateModule();
builder.Services.AddDorvoZaMigration(builder.Configuration);

builder.Services.AddSingleton<DorvoZaAuthService>();
builder.Services.AddRazorPages(opts =>
{
    opts.Conventions.AuthorizeFolder("/Admin");
    opts.Conventions.AuthorizeFolder("/Connect");
    opts.Conventions.AuthorizePage("/Dashboard");
    opts.Conventions.AllowAnonymousToPage("/NotProvisioned");
});

var app = builder.Build();

// ── Middleware pipeline ───────────────────────────────────────────
app.UseHttpForwarding();
app.UseStaticFiles();
app.UseRouting();
app.UseAntiforgery();

// Middleware runs in registration order after routing, so AuthMiddleware sees each request before
// the self-management and OAuth middleware.
app.UseMiddleware<AuthMiddleware>();
app.UseMiddleware<SelfManagementMiddleware>();
app.MapDorvoZaSelfManagementEndpoints();

app.UseMiddleware<DorvoZaOAuthMiddleware>();
app.UseMiddleware<OpenIddictCookieMiddleware>();

app.MapRazorPages();
app.MapLicenseHub();
app.MapLicenseApiEndpoints();
app.MapAdminPanel();
app.MapAutoUpdateApiEndpoints();
app.MapDorvoZaMigrationEndpoints();

// ── Migrated user notification ────────────────────────────────────
app.Lifetime.ApplicationStarted.Register(() =>
{
    var sp      = app.Services;
    var bbAuth  = sp.GetRequiredService<DorvoZaAuthService>();
    var logger  = sp.GetRequiredService<ILogger<Program>>();

    // Work with whatever WelnoRen config exists (or empty string if not set up yet)
    var configXml   = ReadWelnoRenConfig();
    var laneCount   = CountLanes(configXml);
    var unresolved  = bbAuth.GetUnresolvedUsers(configXml);

    // With no unresolved users the callback prints one line and returns, and no email is sent.
    if (unresolved.Count == 0)
    {
        Console.WriteLine("Migration DB: not configured yet or all user names resolved.");
        return;
    }

    Console.WriteLine($"Migration DB: {laneCount} lane(s) OK. {unresolved.Count} unresolved user(s):");
    foreach (var u in unresolved.Take(10))
        Console.WriteLine($"  [id={u.Id}] \"{u.Name}\" — login: {u.Login ?? "(none)"}");
    // For example, with 13 unresolved users ten are listed, followed by "... and 3 more."
    if (unresolved.Count > 10)
        Console.WriteLine($"  ... and {unresolved.Count - 10} more.");

    // Index 0 exists here because the zero-count case already returned, and it is captured before
    // the background task starts.
    var first = unresolved[0];
    var notifyCfg = LicenseRegistryService.TryLoad();
    if (notifyCfg != null && !string.IsNullOrWhiteSpace(notifyCfg.AdminEmail))
    {
        // The task is discarded, so startup does not wait for the send. A false result only logs a
        // warning.
        _ = Task.Run(async () =>
        {
            var ok = await new NotificationService(logger).SendEmailAsync(
                notifyCfg.AdminEmail,
                "DorvoZa: migrated user could not be mapped",
                $"Unresolved user names found in WelnoRen config.\n\nFirst: \"{first.Name}\" (login: {first.Login ?? "none"})\nTotal: {unresolved.Count}");
            if (!ok) logger.LogWarning("Admin email notification failed.");
        });
    }
});

app.Run();

// ── Helpers ───────────────────────────────────────────────────────
static string ReadWelnoRenConfig()
{
    try
    {
        var dbPath = MdbLocator.FindDatabase();
        // A missing database yields the same empty string as a read failure, so callers cannot
        // tell the two apart.
        if (dbPath == null) return string.Empty;
        return MigrationDbReader.ReadSettings(dbPath);
    }
    catch
    {
        return string.Empty;
    }
}

static int CountLanes(string xml)
{
    try
    {
        // Parse throws on an empty string, so an unset config counts as zero lanes. Lane elements
        // are counted at any depth, by local name with no namespace.
        var doc = System.Xml.Linq.XDocument.Parse(xml);
        return doc.Descendants("Lane").Count();
    }
    catch
    {
        return 0;
    }
}
