using DorvoZa.Identity;
using DorvoZa.Identity.Controllers;
using DorvoZa.Identity.Data;
using DorvoZa.Identity.Models;
using DorvoZa.Identity.OpenIdDict;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.IdentityModel.Tokens;
using OpenIddict.Abstractions;
using System.Security.Claims;
using System.Text.Json;
using static OpenIddict.Abstractions.OpenIddictConstants;

var builder = WebApplication.CreateBuilder(args);

var ApiCorsPolicyName = "ApiCorsPolicy";

builder.Services.AddCors(options =>
{
    options.AddPolicy(ApiCorsPolicyName,
        p => p
            .AllowAnyOrigin()
            .AllowAnyHeader()
            .SetPreflightMaxAge(TimeSpan.FromSeconds(3600)));
});


// Add services to the container.

builder.Services.AddControllers();

{
    // The in-memory DataDir entry is added before the JSON files and environment variables, so any
    // of those later sources can override it.
    builder.Configuration
        .SetBasePath(builder.Environment.ContentRootPath)
        .AddInMemoryCollection(new Dictionary<string, string> { ["Storage:DataDir"] = DataPath.DataDir })
        .AddJsonFile("AppSettings.json", optional: false, reloadOnChange: true)
        .AddJsonFile("auth-config.json", optional: false, reloadOnChange: true)
        .AddEnvironmentVariables();
}

// Storage paths are resolved and their directories created before the DbContext is registered, so
// the SQLite connection string points at an existing folder.
var storage = StoragePaths.FromConfiguration(builder.Configuration);
StoragePaths.EnsureCreated(storage);
builder.Services.AddSingleton(storage);

builder.Services.AddDbContext<ApplicationDbContext>(options =>
{
    options.UseSqlite(storage.IdentityConnectionString);

    // Registers the OpenIddict entity sets on this context; EnsureCreatedAsync below creates their
    // tables together with the Identity tables.
    options.UseOpenIddict();
});

builder.Services.AddHostedService<Worker>();

builder.Services.AddDatabaseDeveloperPageExceptionFilter();

builder.Services.AddDefaultIdentity<ApplicationUser>(options => options.SignIn.RequireConfirmedAccount = true)
    .AddEntityFrameworkStores<ApplicationDbContext>();

builder.Services.AddAuthorization();
builder.Services.AddAuthentication();

builder.Services.AddOpenIddict()

    // Register the OpenIddict core components.
    .AddCore(options =>
    {
        // Configure OpenIddict to use the Entity Framework Core stores and models.
        // Note: call ReplaceDefaultEntities() to replace the default OpenIddict entities.
        options.UseEntityFrameworkCore()
               .UseDbContext<ApplicationDbContext>();
    })
    .AddServer(options =>
    {
        // Enable the token endpoint.
        options.SetTokenEndpointUris("/connect/token");

        // Enable the password and the refresh token flows.
        options.AllowPasswordFlow()
               .AllowRefreshTokenFlow()
               .AllowAuthorizationCodeFlow()
               .RequireProofKeyForCodeExchange();

        // Accept anonymous clients (i.e clients that don't send a client_id).
        options.AcceptAnonymousClients();

        // Register the signing and encryption credentials.
        options.AddDevelopmentEncryptionCertificate()
               .AddDevelopmentSigningCertificate();

        // Register the ASP.NET Core host and configure the ASP.NET Core-specific options.
        options.UseAspNetCore()
               .EnableTokenEndpointPassthrough();
    })

    // Register the OpenIddict validation components.
    .AddValidation(options =>
    {
        // Import the configuration from the local OpenIddict server instance.
        options.UseLocalServer();

        // Register the ASP.NET Core host.
        options.UseAspNetCore();
    });

var app = builder.Build();

// CORS runs first so preflight requests are answered before the dashboard middleware or the HTTPS
// redirect can handle them.
app.UseCors(ApiCorsPolicyName);

// Configure the HTTP request pipeline.

app.UseMiddleware<DashboardOidcMiddleware>();

app.UseHttpsRedirection();

app.UseAuthorization();

// Error handling middleware returns JSON on error
app.Use(async (context, next) =>
{
    // Only InvalidCredentialException is turned into a JSON body; every other exception propagates
    // unchanged.
    try
    {
        await next();
    }
    catch (InvalidCredentialException ex)
    {
        // Setting status and content type only works while the response has not started; an
        // exception thrown after the body began writing cannot be reshaped here.
        context.Response.StatusCode = ex.StatusCode;
        context.Response.ContentType = "application/json";

        var response = new { error = ex.Message };
        var json = JsonSerializer.Serialize(response);
        await context.Response.WriteAsync(json);
    }
});

app.MapControllers();

await using (var scope = app.Services.CreateAsyncScope())
{
    var context = scope.ServiceProvider.GetRequiredService<ApplicationDbContext>();
    // EnsureCreatedAsync builds the schema only when the database is missing and never applies
    // later model changes to an existing file.
    await context.Database.EnsureCreatedAsync();

    var credentialManager = scope.ServiceProvider.GetRequiredService<IOpenIddictScopeManager>();

    // The lookup by name keeps startup idempotent, so restarts do not insert a duplicate "login"
    // scope.
    if (await credentialManager.FindByNameAsync("login") is null)
    {
        await credentialManager.CreateAsync(new OpenIddictScopeDescriptor
        {
            Name = "login",
            Resources =
                    {
                        "identity-api"
                    }
        });
    }
}

app.Run();
