/*
 * Configures and runs the identity web host from top-level statements. It reads and validates the
 * identity configuration section and builds a security object from its certificate, discovery and
 * logging settings. It then registers services, and which ones depend on whether the identity mode
 * is Local or External. After building the app it adds static files, an HTTP/2 content-type
 * rewrite, routing, authentication, authorization and a few endpoints. A policy scheme sends each
 * request to the IJwt scheme and records per-mode details in HttpContext.Items. Any exception
 * during startup or run is written out and makes the exit code -1.
 */
global using LoggedInAccounts = (string accountType, System.Collections.Immutable.ImmutableDictionary<string, DorvoZa.Identity.Modules.IdentityUserAccount> Accounts);
global using LoggedInAccountClients = (string accountType, System.Collections.Immutable.ImmutableDictionary<string, Microsoft.AspNetCore.Http.IHttpClientFactory?> ClientFactories);
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using DorvoZa.Identity.Modules;
using DorvoZa.Logging;
using DorvoZa.Security;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.AspNetCore.HttpLogging;
using Microsoft.Extensions.FileProviders;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;

const string ApplicationName = "DorvoZa Identity";
const string ApplicationCopyright = "Copyright (C) Renvavex. 2020 - 2025. All rights reserved.";
// Written in place of each certificate password in the startup listing below, so the listing
// carries no password text.
const string HiddenSecret = "********";
// When the update check asks the process to stop, it returns 0 before anything is printed,
// configured or built.
if (ApplicationUpdate.TerminateForUpdate(args)) return 0;

DorvoZaSys.TaskRunniner(() => DorvoZaSys.Write(ApplicationName + " " + ApplicationCopyright + Environment.NewLine + Environment.NewLine), ecp: null);
// Stays 0 on a normal shutdown; only the catch block below changes it, to -1.
int exitCode = 0;

try
{
    (string? shortVersion, string? longVersion) = DorvoZaSys.GetVersion();
    WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
    builder.Services.ConfigureHttpJsonOptions(options => options.SerializerOptions.Converters.Add(new JsonStringEnumConverter()));
    builder.Logging.AddProvider(new DorvoZa.Logging.ToConsoleLoggerProvider(false));
    builder.Logging.AddProvider(new DorvoZa.Logging.ToFileLoggerProvider(true));
    // The debugger provider is added only in the Development environment; console and file
    // providers are added in every environment.
    if (builder.Environment.IsDevelopment()) builder.Logging.AddProvider(new DorvoZa.Logging.ToDebuggerLoggerProvider(false));
    
    DorvoZaSys.TaskRunniner(() =>
        {
            DorvoZaSys.Write("Environment: " + builder.Environment.EnvironmentName + Environment.NewLine);
            DorvoZaSys.Write("Version: " + shortVersion + Environment.NewLine);
        },
        ecp: null);

    IConfigurationSection appConfig = builder.Configuration.GetSection(IdentityApplicationConfig.SectionName);
    // A missing section yields a default-constructed config, so Validate always runs; anything it
    // throws lands in the catch below and gives exit code -1.
    IdentityApplicationConfig appCfg = appConfig.Get<IdentityApplicationConfig>() ?? new IdentityApplicationConfig();
    appCfg.Validate();
    DorvoZaSys.TaskRunniner(() => DorvoZaSys.Write("Identity: " + appCfg.Identity + Environment.NewLine), ecp: null);

    // Binds the same section into the options system for services that inject it, while appCfg
    // stays a startup-time copy used by the code and lambdas in this file.
    builder.Services.Configure<IdentityApplicationConfig>(appConfig);

    IdentityApplicationSecurity appSecurity = new IdentityApplicationSecurity(appCfg.Logging.Directory, appCfg.Security.Directory, appCfg.Security.Certificates.PfxFile);
    appSecurity.LoggingTarget = appCfg.Logging.Target;
    appSecurity.LoggingMessageLevel = appCfg.Logging.MessageLevel;
    appSecurity.LoggingMessageLimit = appCfg.Logging.MessageLimit;
    appSecurity.LoggingRequestLevel = appCfg.Logging.RequestLevel;
    appSecurity.LoggingRequestLimit = appCfg.Logging.RequestLimit;
    // When no long version is available, the literal text "null" is stored.
    appSecurity.Version = longVersion ?? "null";

    // Credentials and discovery data are loaded before the instance is registered as a singleton,
    // so every consumer receives it already loaded.
    appSecurity.LoadOAuthOidcCredentials(appCfg.Security.Certificates.OAuth.Certificate, appCfg.Security.Certificates.OAuth.Password);
    appSecurity.LoadOidcDiscovery(appCfg.OIDC.Discovery.UseUrl, appCfg.OIDC.Discovery.CacheForSeconds);

    builder.Services.AddSingleton<IIdentityApplicationSecurity>(appSecurity);
    
    // Kestrel applies this callback when the host is built, passing the environment name to the
    // configured certificate settings.
    builder.WebHost.ConfigureKestrel(options => appCfg.Certificate.ConfigKestrel(options, builder.Environment.EnvironmentName));

    DorvoZaSys.TaskRunniner(
        () => {
            DorvoZaSys.Write("OAUTH certificate path: " + appSecurity.OAuthCertPath + Environment.NewLine);
            DorvoZaSys.Write("OAUTH certificate password: " + HiddenSecret + Environment.NewLine);
            DorvoZaSys.Write(Environment.NewLine);
            DorvoZaSys.Write("Data Protection certificate path: " + appSecurity.DataProtectionCertPath + Environment.NewLine);
            DorvoZaSys.Write("Data Protection certificate password: " + HiddenSecret + Environment.NewLine);
            DorvoZaSys.Write(Environment.NewLine);
            DorvoZaSys.Write("JWT certificate path: " + appSecurity.JwtCertPath + Environment.NewLine);
            DorvoZaSys.Write("JWT certificate password: " + HiddenSecret + Environment.NewLine);
            DorvoZaSys.Write("JWT issuer: " + appSecurity.ValidIssuer + Environment.NewLine);
            DorvoZaSys.Write("JWT audience: " + appSecurity.ValidAudience + Environment.NewLine);
            DorvoZaSys.Write(Environment.NewLine);
            DorvoZaSys.Write("Locations logging path: " + appSecurity.LoggingPath + Environment.NewLine);
            DorvoZaSys.Write(Environment.NewLine);
            DorvoZaSys.Write("Upgrade Logging to Target: " + appSecurity.LoggingTarget + Environment.NewLine);
            DorvoZaSys.Write("Upgrade Logging Message Level: " + appSecurity.LoggingMessageLevel + Environment.NewLine);
            DorvoZaSys.Write("Upgrade Logging Message Limit: " + appSecurity.LoggingMessageLimit + Environment.NewLine);
            DorvoZaSys.Write("Upgrade Logging Request Level: " + appSecurity.LoggingRequestLevel + Environment.NewLine);
            DorvoZaSys.Write("Upgrade Logging Request Limit: " + appSecurity.LoggingRequestLimit + Environment.NewLine);
            DorvoZaSys.Write(Environment.NewLine);
        },
        ecp: null);

    X509Certificate2Collection appOidcCaCertificates = new X509Certificate2Collection();
    string? oidcCaCertPath = appCfg.Security.Certificates.OIDC.CAPath;

    // CA certificates are collected only when the app runs in External mode while OIDC runs in
    // Local mode; in every other combination oidcCaCertPath keeps the configured CAPath unchanged.
    if (appCfg.Identity.Equals(IdentitySelectTo.External, StringComparison.InvariantCultureIgnoreCase)
        && appCfg.OIDC.Identity.Equals(IdentitySelectTo.Local, StringComparison.InvariantCultureIgnoreCase))
        AddCaCertificates(appOidcCaCertificates, appCfg.Security.Certificates, out oidcCaCertPath);

    DorvoZaSys.TaskRunniner(() => DorvoZaSys.Write("OIDC CA Certificate Path: " + oidcCaCertPath + Environment.NewLine), ecp: null);

    builder.Services.AddKeyedSingleton(serviceKey: DorvoZa.HttpClientFactories.KeyedFactory.Named, (p,o) => new DorvoZa.HttpClientFactories());

    // Besides the console, file and debugger providers used above, the service-level logging setup
    // also adds an in-memory provider.
    builder.Services.AddLogging(ologgingBuilder =>
        {
            // Basic logging
            ologgingBuilder.AddProvider(new DorvoZa.Logging.ToConsoleLoggerProvider(false));
            ologgingBuilder.AddProvider(new DorvoZa.Logging.ToFileLoggerProvider(true));
            ologgingBuilder.AddProvider(new DorvoZa.Logging.ToMemoryLoggerProvider(true));
            if (builder.Environment.IsDevelopment()) ologgingBuilder.AddProvider(new DorvoZa.Logging.ToDebuggerLoggerProvider(false));

            DorvoZaSys.TaskRunniner(
                () => {
                    DorvoZaSys.Write("Console logged to:" + Environment.NewLine + appSecurity.LoggingPath + Environment.NewLine);
                    DorvoZaSys.Write("Application File logged to:" + Environment.NewLine + appSecurity.LoggingPath + Environment.NewLine);
                },
                ecp: null);

            // Request/response logging with minimal information
            ologgingBuilder.AddHttpLogging(options =>
                options.LoggingFields = HttpLoggingFields.RequestPropertiesAndHeaders | HttpLoggingFields.Duration);

            DorvoZaSys.TaskRunniner(
                () => {
                    DorvoZaSys.Write("HttpLoggings logged to:" + Environment.NewLine + appSecurity.LoggingPath);
                    DorvoZaSys.Write(Environment.NewLine);
                },
                ecp: null);
        })
        .AddHttpLogging(options =>
            options.LoggingFields = HttpLoggingFields.RequestPropertiesAndHeaders | HttpLoggingFields.Duration | HttpLoggingFields.ResponsePropertiesAndHeaders);

    DorvoZaSys.TaskRunniner(
        () =>
        {
            DorvoZaSys.Write("Requesting CA and their client certificates" + Environment.NewLine);
            DorvoZaSys.Write(Environment.NewLine);
        },
        ecp: null);

    // Cookie-based identity is the default for authenticate, sign-in and challenge; the policy
    // scheme registered next uses SelectToAuthorize to pick its target on each request.
    builder.Services.AddAuthentication(options => {
            options.DefaultScheme = Microsoft.AspNetCore.Identity.IdentityConstants.ApplicationScheme;
            options.DefaultSignInScheme = Microsoft.AspNetCore.Identity.IdentityConstants.ApplicationScheme;
            options.DefaultChallengeScheme = Microsoft.AspNetCore.Identity.IdentityConstants.ApplicationScheme;
        })
        .AddPolicyScheme(ApplicationSchemes.Policy, ApplicationSchemes.Policy, options => options.ForwardDefaultSelector = context => SelectToAuthorize(context, appCfg));

    if (appCfg.Identity.Equals(IdentitySelectTo.Local, StringComparison.InvariantCultureIgnoreCase)) builder.Services.AddRoleProvider();

    // Identity cookies are registered in both modes, but the token service is told that user
    // identity is implemented only in Local mode.
    builder.Services.AddAuthentication()
        .AddIdentityCookies()
        .AddTokenService(isUserIdentityImplemented: appCfg.Identity.Equals(IdentitySelectTo.Local, StringComparison.InvariantCultureIgnoreCase));

    // Core authentication services receive the already loaded security object, and they are
    // registered only in Local mode, like the role provider above.
    if (appCfg.Identity.Equals(IdentitySelectTo.Local, StringComparison.InvariantCultureIgnoreCase))
        builder.Services.AddAuthenticationCoreServices(appSecurity);

    builder.Services.AddServers();

    builder.Services.AddAuthorizationBuilder();

    // Health checks are registered only in External mode, matching the "/health" endpoint that is
    // mapped only in that mode after the build.
    if (appCfg.Identity.Equals(IdentitySelectTo.External, StringComparison.InvariantCultureIgnoreCase))
        builder.Services.AddHealthChecks();

    builder.Services.AddControllers();
    builder.Services.AddAntiforgery();

    // With WhenWritingDefault, a property holding 0, false or null is left out of the response, so
    // an object with Count = 0 serializes without a count field at all.
    builder.Services.ConfigureHttpJsonOptions(options => {
        options.SerializerOptions.AllowTrailingCommas = true;
        options.SerializerOptions.DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingDefault;
        options.SerializerOptions.PropertyNamingPolicy = new DorvoZa.Identity.FirstLeterLowerCaseNamingPolicy();
        options.SerializerOptions.DictionaryKeyPolicy = JsonNamingPolicy.CamelCase;

        // Add the converter to the options
        options.SerializerOptions.Converters.Add(new JsonStringEnumConverter());
    });
    
    // Options callbacks accumulate, so this empty one leaves the logging fields set by the earlier
    // HTTP logging registrations in place.
    builder.Services.AddHttpLogging(_ => {
        });

    DorvoZaSys.TaskRunniner(
        () =>
        {
            DorvoZaSys.Write("Requesting Authorization" + Environment.NewLine);
            DorvoZaSys.Write(Environment.NewLine);
        },
        ecp: null);

    WebApplication app = builder.Build();
    WebApplication localApp = app;

    if (appCfg.Identity.Equals(IdentitySelectTo.Local, StringComparison.InvariantCultureIgnoreCase)) localApp.UseMigrationsEndPoint();
    if (appCfg.Identity.Equals(IdentitySelectTo.External, StringComparison.InvariantCultureIgnoreCase)) localApp.UseHealthChecks("/health");
    localApp.UseHttpLogging();
    
    // Static files are served from wwwroot under the process's current working directory, so the
    // served folder follows where the process is started.
    string? directory = Directory.GetCurrentDirectory();
    string path = Path.Combine(directory, "wwwroot");
    DorvoZaSys.TaskRunniner(() => DorvoZaSys.Write("Data Protection folder path: " + path + Environment.NewLine), ecp: null);
    PhysicalFileProvider provider = new PhysicalFileProvider(path);
    localApp.UseStaticFiles(new StaticFileOptions() { FileProvider = provider });

    // https://learn.microsoft.com/en-us/aspnet/core/grpc/troubleshoot?view=aspnetcore-9.0#call-insecure-grpc-services-with-net-core-client
    localApp.Use((context, next) => {
            // An HTTP/2 request that sent no content type is taken as gRPC; JSON and form posts
            // keep theirs.
            if (context.Request.Protocol is "HTTP/2" && string.IsNullOrEmpty(context.Request.ContentType)) context.Request.ContentType = "application/grpc";
            // This middleware is added before UseRouting, so endpoint selection and everything
            // after it see the rewritten content type.
            return next();
        })
        .UseRouting()
        .UseAuthentication()
        .UseAuthorization();

    if (appCfg.Identity.Equals(IdentitySelectTo.Local, StringComparison.InvariantCultureIgnoreCase)) localApp.UseMigrationsEndPoint();
    
    // Conventional routing sends "/" to Home/Index and "/Account/Edit/5" to controller Account,
    // action Edit, with id 5.
    localApp.MapControllerRoute(name: "default", pattern: "{controller=Home}/{action=Index}/{id?}");

    // The POST endpoint has no authorization requirement; it writes a fixed HTML body and passes
    // the application-stopping token, so a write still in progress at shutdown is cancelled.
    localApp.MapPost("/banana", (Delegate)(async (HttpContext context) => await context.Response.WriteAsync("<html><body>BANANA</body></html>", Encoding.UTF8, localApp.Lifetime.ApplicationStopping)))
        .WithTags("Banana")
        .WithSummary("Returns a simple BANANA HTML response.")
        .Produces<string>(StatusCodes.Status200OK, "text/plain", "application/json")
        ;

    // The typed result union lets the handler return 200 with a body, 403 or 404, and lists them
    // in endpoint metadata.
    localApp.MapGet("/banana", async Task<Results<Ok<object?>, ForbidHttpResult, NotFound>> (HttpContext context) =>
        {
            System.Security.Claims.ClaimsPrincipal user = context.User;

            // RequireAuthorization below normally turns away unauthenticated callers before this
            // handler runs; if one still reaches it, the answer is 404 rather than a challenge.
            if (user is not { Identity.IsAuthenticated: true }) return TypedResults.NotFound();

            ClaimsHandler claims = new ClaimsHandler(user.Claims, context.RequestAborted);
            // A caller that is signed in but lacks the access-evaluation scope is forbidden
            // through the policy scheme, with the current path kept as the redirect target.
            if (!await claims.HasRequestAccessEvaluationApiScope())
            {
                AuthenticationProperties props = new AuthenticationProperties() { RedirectUri = context.Request.Path };
                return TypedResults.Forbid(props, [ApplicationSchemes.Policy]);
            }

            object? result = new { BANANA = "BANANA-SPLIT" };
            return TypedResults.Ok(result);
        }
    )
        .WithTags("Banana")
        .WithSummary("Returns a simple JSON object with a BANANA-SPLIT value.")
        .Produces<object?>(StatusCodes.Status200OK, "application/json", "text/plain")
        .RequireAuthorization()
        ;

    DorvoZaSys.TaskRunniner(() => DorvoZaSys.Write("API Services are running and listing at: " + Environment.NewLine), ecp: null);

    IConfigurationSection? urls = localApp.Configuration.GetSection(IdentityApplicationConfig.Urls);
    // The ignoreClient callback accepts a client certificate only when TLS validation reported no
    // policy errors at all; RunAsync then blocks until the host shuts down.
    await localApp.RunAsync(() => urls.BindDevCertificates(ignoreClient: (s, certificate, chain, sslPolicyErrors) => sslPolicyErrors == System.Net.Security.SslPolicyErrors.None));
    DorvoZaSys.TaskRunniner(() => DorvoZaSys.Write(Environment.NewLine), ecp: null);
    exitCode = 0;
}
catch (Exception ex)
{
    // Exceptions from configuration, building or running all end up here; the message is written
    // out and the process returns -1.
    DorvoZaSys.TaskRunniner(() => DorvoZaSys.WriteException(ex), ecp: null);
    exitCode = -1;
}

return exitCode;

// Loads up to three certificates, in order the OAuth signer, the OIDC CA and the client
// certificate, each only when its path names an existing file ending in ".crt".
void AddCaCertificates(X509Certificate2Collection caCertificates, IdentityApplicationSecurityCertificates appCfgCertificates, out string? signerPath)
{
    // File.Exists is checked first and returns false for a null path, so a missing setting never
    // reaches EndsWith and is skipped.
    string? make = File.Exists(appCfgCertificates.OAuth.SignerFrom) && appCfgCertificates.OAuth.SignerFrom.EndsWith(".crt") ? appCfgCertificates.OAuth.SignerFrom : null;
    if (!make.IsNullOrWhiteSpace())
    {
        byte[] clientData = File.ReadAllBytes(make!);
        caCertificates.Add(X509CertificateLoader.LoadCertificate(clientData));
    }

    make = File.Exists(appCfgCertificates.OIDC.CAPath) && appCfgCertificates.OIDC.CAPath.EndsWith(".crt") ? appCfgCertificates.OIDC.CAPath : null;
    if (!make.IsNullOrWhiteSpace())
    {
        byte[] clientData = File.ReadAllBytes(make!);
        caCertificates.Add(X509CertificateLoader.LoadCertificate(clientData));
    }
    // Reports the OIDC CA path only when that file was actually loaded; otherwise the configured
    // value is returned as is, so a CAPath of "ca.pem" is reported as "ca.pem" without being
    // loaded.
    signerPath = make ?? appCfgCertificates.OIDC.CAPath;

    make = File.Exists(appCfgCertificates.ClientCert) && appCfgCertificates.ClientCert.EndsWith(".crt") ? appCfgCertificates.ClientCert : null;
    if (!make.IsNullOrWhiteSpace())
    {
        byte[] clientData = File.ReadAllBytes(make!);
        caCertificates.Add(X509CertificateLoader.LoadCertificate(clientData));
    }
}

// Every request goes to the IJwt scheme whatever the mode; the call before the return only records
// per-request mode data.
string SelectToAuthorize(HttpContext context, IdentityApplicationConfig appCfg)
{
    LoadAuthorizationModes(context, appCfg);
    return ApplicationSchemes.IJwt;
}

void LoadAuthorizationModes(HttpContext context, IdentityApplicationConfig appCfg)
{
    // The selector can run more than once in a request, and TryAdd keeps the first value, so later
    // calls leave existing items unchanged.
    context.Items.TryAdd(key: ApplicationSchemes.ItemIdentityMode, value: appCfg.Identity);

    if (appCfg.Identity.Equals(IdentitySelectTo.Local, StringComparison.InvariantCultureIgnoreCase))
    {
        bool isUserAuthorized = false;
        // The token handler is optional; when it is not registered, only the IJwt authentication
        // result decides.
        JsonWebTokenHandler? handler = context.RequestServices.GetService<JsonWebTokenHandler>();
        if (handler is not null)
        {
            TokenValidationResult? jwt = handler.ValidateToken(context.User.ToXmlString(), new TokenValidationParameters());
            isUserAuthorized = jwt.IsValid;
        }
        AuthenticateResult? authenticated = context.AuthenticateAsync(ApplicationSchemes.IJwt).Result;
        // Either source is enough: if the handler is absent but IJwt authentication succeeds, the
        // stored flag is true.
        isUserAuthorized = isUserAuthorized || authenticated.Succeeded;

        context.Items.TryAdd(key: ApplicationSchemes.ItemUserAuthorized, value: isUserAuthorized);
    }
    // In External mode ten claim values are copied into Items, each under its own key; when
    // Identity matches neither mode, only the mode item is stored.
    if (appCfg.Identity.Equals(IdentitySelectTo.External, StringComparison.InvariantCultureIgnoreCase))
    {
        context.Items.TryAdd(key: ApplicationSchemes.ItemScheme, value: context.User.GetClaimValue(ClaimTypes.Scheme));
        context.Items.TryAdd(key: ApplicationSchemes.ItemExpires, value: context.User.GetClaimValue(ClaimTypes.Expires));
        context.Items.TryAdd(key: ApplicationSchemes.ItemScope, value: context.User.GetClaimValue(ClaimTypes.Scope));
        context.Items.TryAdd(key: ApplicationSchemes.ItemId, value: context.User.GetClaimValue(ClaimTypes.Id));
        context.Items.TryAdd(key: ApplicationSchemes.ItemSubject, value: context.User.GetClaimValue(ClaimTypes.Sub));
        context.Items.TryAdd(key: ApplicationSchemes.ItemName, value: context.User.GetClaimValue(ClaimTypes.Name));
        context.Items.TryAdd(key: ApplicationSchemes.ItemEmail, value: context.User.GetClaimValue(ClaimTypes.Email));
        context.Items.TryAdd(key: ApplicationSchemes.ItemRoles, value: context.User.GetClaimValue(ClaimTypes.Role));
        context.Items.TryAdd(key: ApplicationSchemes.ItemAmr, value: context.User.GetClaimValue(ClaimTypes.Amr));
        context.Items.TryAdd(key: ApplicationSchemes.ItemAuthorization, value: context.User.GetClaimValue(ClaimTypes.Authorization));
    }
}
