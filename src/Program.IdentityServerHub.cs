using DorvoZa.Identity.Configuration;
using DorvoZa.Identity.Data;
using DorvoZa.Identity.Endpoints;
using DorvoZa.Identity.Infrastructure;
using DorvoZa.Identity.Models;
using DorvoZa.Identity.Services;
using Duende.IdentityServer;
using Duende.IdentityServer.Endpoints;
using Duende.IdentityServer.EntityFramework.DbContexts;
using Duende.IdentityServer.Models;
using Duende.IdentityServer.Services;
using Duende.IdentityServer.Stores;
using Microsoft.AspNetCore.HttpOverrides;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.IdentityModel.Tokens;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Cryptography;

var builder = WebApplication.CreateBuilder(args);

// -----------------------------------------------------------------------------
// Forwarded headers - MUST be first
// -----------------------------------------------------------------------------
builder.Services.Configure<ForwardedHeadersOptions>(options =>
{
    options.ForwardedHeaders = ForwardedHeaders.XForwardedFor
                             | ForwardedHeaders.XForwardedProto;
    options.KnownIPNetworks.Clear();
    options.KnownProxies.Clear();
});

// -----------------------------------------------------------------------------
// Database
// -----------------------------------------------------------------------------
var isSqlite = builder.Configuration.GetConnectionString("DefaultConnection")!
    .Contains(".db");

void ConfigureDbProvider(DbContextOptionsBuilder opt, string connectionString)
{
    if (isSqlite)
        opt.UseSqlite(connectionString);
    else
        opt.UseSqlServer(connectionString);
}

builder.Services.AddDbContext<ApplicationDbContext>(opt =>
    ConfigureDbProvider(opt, builder.Configuration.GetConnectionString("DefaultConnection")!));

// IdentityServer stores
builder.Services.AddConfigurationDbContext<ConfigurationDbContext>(opt =>
    opt.ConfigureDbContext = db => ConfigureDbProvider(db,
    builder.Configuration.GetConnectionString("HubIdentityServer")
        ?? builder.Configuration.GetConnectionString("DefaultConnection")!));

builder.Services.AddOperationalDbContext<PersistedGrantDbContext>(opt =>
    opt.ConfigureDbContext = db => ConfigureDbProvider(db,
        builder.Configuration.GetConnectionString("HubIdentityServer")
            ?? builder.Configuration.GetConnectionString("DefaultConnection")!));

// -----------------------------------------------------------------------------
// ASP.NET Identity
// -----------------------------------------------------------------------------
builder.Services
    .AddIdentity<ApplicationUser, ApplicationRole>(opt =>
    {
        opt.Password.RequireDigit = true;
        opt.Password.RequiredLength = 6;
        opt.Password.RequireUppercase = false;
        opt.Password.RequireLowercase = false;
        opt.Password.RequireNonAlphanumeric = false;
    })
    .AddEntityFrameworkStores<ApplicationDbContext>()
    .AddDefaultTokenProviders();

// -----------------------------------------------------------------------------
// IdentityServer
// -----------------------------------------------------------------------------
HubSignKey loadKey;
{
    var paths = new[]
    {
        // Docker: 4 levels up from bin/Debug/net10.0/ -> repo root
        System.IO.Path.GetFullPath(System.IO.Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "data/keys")),
        // Fallback: 3 levels up
        System.IO.Path.GetFullPath(System.IO.Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "data/keys")),
    };
    DirectoryInfo? di = null;
    foreach (var p in paths)
        if (Directory.Exists(p)) { di = new DirectoryInfo(p); break; }
    loadKey = new HubSignKey(di);
}

builder.Services
    .AddIdentityServer(opt =>
    {
        opt.Events.RaiseErrorEvents = true;
        opt.Events.RaiseFailureEvents = true;
        opt.Events.RaiseSuccessEvents = true;
        opt.Events.RaiseInformationEvents = true;

        opt.IssuerUri = builder.Configuration["Identity:Issuer"]
                        ?? "http://localhost:7000";
    })
    .AddAspNetIdentity<ApplicationUser>()
    // Enable JWT Signing Key : Must match WithKey().converted server side
    .AddSigningCredential(new SigningCredentials(loadKey.SecurityKey, SecurityAlgorithms.RsaSha256));

// -----------------------------------------------------------------------------
// Role-gated policies — used on hub.* endpoints
// -----------------------------------------------------------------------------
builder.Services.AddAuthorization(opt =>
{
    opt.AddPolicy("RequireAdmin", p => p.RequireRole("admin"));
    opt.AddPolicy("RequireDorvoza", p => p.RequireRole("admin", "dorvoza"));
    opt.AddPolicy("RequireDravarioAreas", p => p.RequireRole("admin", "dravario_southwest", "dravario_south", "dravario_northeast"));
    opt.AddPolicy("RequireMms", p => p.RequireRole("admin", "mms"));
});

// -----------------------------------------------------------------------------
// Tenant store (reads hub.Store / hub.License from shared DB)
// -----------------------------------------------------------------------------
builder.Services.AddScoped<ITenantStore, TenantStore>();
builder.Services.AddScoped<IProfileService, LicenseProfileService>();
builder.Services.AddScoped<SubscriptionProfileService>();

builder.Services.AddControllersWithViews();

var app = builder.Build();

// -----------------------------------------------------------------------------
// Middleware pipeline
// -----------------------------------------------------------------------------
if (!app.Environment.IsDevelopment())
{
    app.UseForwardedHeaders();
    app.UseExceptionHandler("/error");
    app.UseHsts();
}

app.UseStaticFiles();
app.UseIdentityServer();
app.UseAuthentication();
app.UseAuthorization();

// MVC for Login and Consent and Logout
app.MapControllerRoute("default", "{controller=Home}/{action=Index}/{id?}");

// Hub administrative endpoints  (hub.Store / hub.License / sync_info)
app.MapHubEndpoints();

// -----------------------------------------------------------------------------
// Seed data
// -----------------------------------------------------------------------------
using (var scope = app.Services.CreateScope())
{
    var ctx = scope.ServiceProvider.GetRequiredService<ApplicationDbContext>();
    if (ctx.Database.IsSqlServer())
        await ctx.Database.MigrateAsync();
    else
        await ctx.Database.EnsureCreatedAsync();

    var confCtx = scope.ServiceProvider.GetRequiredService<ConfigurationDbContext>();
    if (confCtx.Database.IsSqlServer())
        await confCtx.Database.MigrateAsync();
    else
        await confCtx.Database.EnsureCreatedAsync();

    var pgCtx = scope.ServiceProvider.GetRequiredService<PersistedGrantDbContext>();
    if (pgCtx.Database.IsSqlServer())
        await pgCtx.Database.MigrateAsync();
    else
        await pgCtx.Database.EnsureCreatedAsync();

    await SeedIdentityAsync(scope.ServiceProvider, builder.Configuration);
    await SeedIdentityServerAsync(scope.ServiceProvider, builder.Configuration);
    await EnsureLineSecurityAppAsync(scope.ServiceProvider);
}

app.Run();

// =============================================================================
// JWT Sign key container
// =============================================================================
class HubSignKey
{
    public DirectoryInfo? SigningFolder { get; }

#if DEBUG
    public SecurityKey SecurityKey { get; } = new RsaSecurityKey(RsaxKeyPair().ExportParameters(true))
    {
        KeyId = "phoenix-hub-sign-key",
    };
#else
    public SecurityKey SecurityKey { get; }
#endif

    public HubSignKey(DirectoryInfo? SigningFolder)
    {

        this.SigningFolder = SigningFolder;
#if !DEBUG
        SecurityKey = NewRsaSecurityKey(LoadKeys(SigningFolder));
#endif
    }

    public static List<string> Log = new List<string>();

    // --------------------------------------------
    // Read and convert Base 64 string files
    // Post processing all keys must match the 
    // same key used to sign the JWT on the server
    // or will be rejected by service
    // --------------------------------------------
    static Tuple<string[], byte[][]> LoadKeys(DirectoryInfo? dirInfo)
    {
        var PFO1 = Array.Empty<string>();
        var PFO2 = new byte[0][];

        foreach (FileInfo file in dirInfo?.GetFiles() ?? [])
        {
            Log.Add($"{file.FullName}");
            if (!file.Exists) throw new FileNotFoundException($"{file.FullName}");
            if (file.Length == 0) throw new Exception($"x-File error : {file.FullName}");
            if (!file.Name.Contains("signing") && !file.Name.Contains("key") && !file.Name.Contains("hex")) continue;

            if (file.Name.Contains("hex")) // Flat 2 Array sign key
            {
                var hex = File.ReadAllText(file.FullName);
                var bytes = System.Convert.FromHexString(hex.Trim());
                PFO2 = BBHasher.PB4Array(bytes, 4);
            }
            else if (file.Name.Contains("key")) // 2D Array sign key
            {
                var b64 = File.ReadAllText(file.FullName).Trim();
                var bytes = System.Convert.FromBase64String(b64)!;
                if (bytes.Length == 0)
                    throw new InvalidOperationException(
                        "signing file is empty.");
                PFO2 = BBHasher.PB4Array(bytes, 4);
            }
            else // 1D Array sign key
            {
                PFO1 = File.ReadAllLines(file.FullName);
            }
        }
        return new Tuple<string[], byte[][]>(PFO1, PFO2);
    }

    // --------------------------------------------
    // Build the RSA sign key from the loaded
    // key files
    // --------------------------------------------
    public static RsaSecurityKey NewRsaSecurityKey(Tuple<string[], byte[][]> loadedkeys)
    {
        return new RsaSecurityKey(RsaParameters(loadedkeys.Item1)) { KeyId = "phoenix-hub-sign-key" };
    }

    /// <summary>Reconstructs the full RSA key pair from the loaded key parameters.</summary>
    static RSAParameters RsaParameters(string[] keyparameters)
    {
        var master = keyparameters[^1];
        var RemoteKeys = keyparameters[0].Split("~");
        var RemoteLocalKeyData = master.Split("=")[0].Split("~");

        var Unpacked = BBHasher.PB4UnpackHex(master, BBHasher.B4);

        int dw = Unpacked[0][0] == 0x00 ? 1 : 0;
        int qw = Unpacked[1][0] == 0x00 ? 1 : 0;
        var n = RsaPara(Unpacked[0 + dw], System.Convert.FromHexString(RemoteLocalKeyData[0]));
        var d = RsaPara(Unpacked[1 + qw], System.Convert.FromHexString(RemoteLocalKeyData[1]));
        var p = RsaPara(Unpacked[2 + qw], System.Convert.FromHexString(RemoteKeys[0]));
        var q = RsaPara(Unpacked[3 + qw], System.Convert.FromHexString(RemoteKeys[1]));
        var dp = RsaPara(Unpacked[4 + qw], System.Convert.FromHexString(RemoteKeys[2]));
        var dq = RsaPara(Unpacked[5 + qw], System.Convert.FromHexString(RemoteKeys[3]));
        var inverseQ = RsaPara(Unpacked[6 + qw], System.Convert.FromHexString(RemoteKeys[4]));
        var e = new byte[] { 0x01, 0x00, 0x01 }.ToArray();

        return new RSAParameters { Modulus = n, DP = dp, DQ = dq, Exponent = e, P = p, Q = q, D = d, InverseQ = inverseQ };
    }

    public static byte[] RsaPara(byte[] bytes, byte[] unrem)
    {
        List<byte[]> lst = [bytes, unrem];
        return BBHasher.PB4Decompiled(lst, BBHasher.B4).FirstOrDefault() ?? lst.FirstOrDefault();
    }

    /// <summary>
    /// Generates a 2048-bit RSA key pair on every call (dev-only path).
    /// No signing key files are written to disk — the key is regenerated on each process start.
    /// </summary>
    public static RSA RsaxKeyPair()
    {
        var ops = BBHasher.NViewWrapped([48, 6], "hub");
        Log.Add($"{ops.Item1}{ops.Item2}{ops.Item3}");
        return RSA.Create(2048);
    }
}
