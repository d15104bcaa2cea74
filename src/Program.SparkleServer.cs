/*
 * Hosts two update routes with identical logic: each runs the server service with the appcast
 * settings for the host OS, then redirects to the icon route or sends the appcast file.
 */
using DorvoZa.Identity.Model;
using DorvoZa.Identity.Services;

var builder = WebApplication.CreateBuilder(args);

var services = builder.Services;

// Registrations must happen before Build, since the routes resolve IServerService from the built
// provider.
services.BuildAuthenticationService();

var app = builder.Build();

app.Map("/Update/Sparkle", async context =>
{
    // A fresh scope is created per request to resolve the service.
    var serverService = app.Services.CreateScope().ServiceProvider.GetRequiredService<IServerService>();
    // Only Win32NT picks the Windows section; every other platform uses the Unix settings.
    var result = Environment.OSVersion.Platform == PlatformID.Win32NT
     ? await serverService.Init(builder.Configuration.GetSection("SparkleSettings:AppCast:Windows").Get<GenerationModel>())
     : await serverService.Init(builder.Configuration.GetSection("SparkleSettings:AppCast:Unix").Get<GenerationModel>());

    // A whitespace-only icon path counts as absent.
    if (!string.IsNullOrWhiteSpace(result.IconPath))
        context.Response.Redirect("/Sparkle/GetIcon");
    else await context.Response.SendFileAsync(result.AppCastPath);
});

// Same handling as /Update/Sparkle.
app.Map("/Update/AgentSparkle", async context =>
{
    var serverService = app.Services.CreateScope().ServiceProvider.GetRequiredService<IServerService>();
    var result = Environment.OSVersion.Platform == PlatformID.Win32NT
        ? await serverService.Init(builder.Configuration.GetSection("SparkleSettings:AppCast:Windows").Get<GenerationModel>())
     : await serverService.Init(builder.Configuration.GetSection("SparkleSettings:AppCast:Unix").Get<GenerationModel>());

    if (!string.IsNullOrWhiteSpace(result.IconPath))
        context.Response.Redirect("/Sparkle/GetIcon");
    else await context.Response.SendFileAsync(result.AppCastPath);
});

app.Run();
