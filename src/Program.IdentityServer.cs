/*
 * Starts the identity server on port 8081. It registers the Postgres context, the profile and
 * password services, and the in-memory IdentityServer setup from Config, then builds the pipeline,
 * loads RSA key text into SYSAFEN and runs.
 */
using DorvoZa.Identity;
using DorvoZa.Identity.Configuration.OAuth;
using DorvoZa.Identity.Context;
using DorvoZa.Identity.Implementation;
using Duende.IdentityServer.Services;
using Duende.IdentityServer.Validation;
using Microsoft.EntityFrameworkCore;

var builder = WebApplication.CreateBuilder(args);

builder.WebHost.ConfigureKestrel(opts =>
{
    opts.ListenAnyIP(8081);
});

// The container connection string is chosen only when IS_DOCKER parses as an integer, such as 1.
// The key-file choice below only checks that the variable is set.
builder.Services.AddDbContext<AppDbContext>(opt =>
    opt.UseNpgsql(int.TryParse(Environment.GetEnvironmentVariable("IS_DOCKER"), out _)
        ? builder.Configuration.GetConnectionString("PostgresContainerConnection")
        : builder.Configuration.GetConnectionString("PostgresLocal")));
builder.Services.AddScoped<IResourceOwnerPasswordValidator, ResourceOwnerPasswordValidator>();
builder.Services.AddScoped<IProfileService, ProfileService>();
builder.Services.AddControllers();
builder.Services.AddOpenApi();

var identityServerBuilder = builder.Services.AddIdentityServer()
    .AddInMemoryIdentityResources(Config.IdentityResources)
    .AddInMemoryApiScopes(Config.ApiScopes)
    .AddInMemoryClients(Config.Clients)
    .AddProfileService<ProfileService>()
    .AddResourceOwnerValidator<ResourceOwnerPasswordValidator>()
    .AddInMemoryPersistedGrants()
    .AddDeveloperSigningCredential();

var app = builder.Build();

if (app.Environment.IsDevelopment())
{
    app.MapOpenApi();
}

app.UseStaticFiles();
app.UseRouting();
// This sits between routing and authorization, so IdentityServer handling comes before the
// authorization check that every controller requires.
app.UseIdentityServer();
app.UseAuthorization();
app.MapControllers()
    .RequireAuthorization();

// The keys are read after Build and before Run, so they are in place before any request is served.
SYSAFEN.RSAPrivate = File.ReadAllText(Environment.GetEnvironmentVariable("IS_DOCKER") != null
    ? $"{AppContext.BaseDirectory}private.key"
    : "D:\\Downloads\\private.key");
SYSAFEN.RSAPublic = File.ReadAllText(Environment.GetEnvironmentVariable("IS_DOCKER") != null
    ? $"{AppContext.BaseDirectory}public.key"
    : "D:\\Downloads\\public.key");

app.Run();
