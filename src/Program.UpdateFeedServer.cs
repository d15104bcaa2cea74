/*
 * Runs either as a one-shot packaging command or as a small HTTP server for an update feed. With
 * the arguments "sign", a directory and a version, it zips the directory into the packages folder,
 * signs the zip bytes with a DSA key from a PEM file and an ECDSA key from a certificate, prints
 * both signatures in base64, and exits without starting the server. Otherwise it serves the feed
 * XML, note pages and package zips from the updates folder, plus a health check. Both modes share
 * the folder paths built at startup.
 */
using System.IO.Compression;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

var port = Environment.GetEnvironmentVariable("PORT") ?? "5098";
// Walks four directories up from the executable's base directory, so the updates folder is placed
// relative to the build output rather than the working directory.
var backendRoot = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", "..", ".."));
var updatesRoot = Path.Combine(backendRoot, "updates");
var notesRoot = Path.Combine(updatesRoot, "notes");
var packagesRoot = Path.Combine(updatesRoot, "packages");
var appCastPath = Path.Combine(updatesRoot, "appcast.xml");
var dsaKeyPath = Path.Combine(updatesRoot, "dsa_priv.pem");
var certPath = Path.Combine(updatesRoot, "certificate.pfx");

// Done before either mode runs, so packaging can write its zip into packagesRoot.
Directory.CreateDirectory(updatesRoot);
Directory.CreateDirectory(notesRoot);
Directory.CreateDirectory(packagesRoot);

// "sign" matches in any case; arguments after the third are ignored.
if (args.Length >= 3 && string.Equals(args[0], "sign", StringComparison.OrdinalIgnoreCase))
{
    GeneratePackage(args[1], args[2], dsaKeyPath, certPath, packagesRoot);
    return;
}

var builder = WebApplication.CreateBuilder();
builder.WebHost.UseUrls($"http://0.0.0.0:{port}");
builder.Logging.SetMinimumLevel(LogLevel.Information);

var app = builder.Build();
app.MapGet("/appcast.xml", () =>
{
    if (!File.Exists(appCastPath))
    {
        return Results.NotFound();
    }

    return Results.Text(File.ReadAllText(appCastPath), "application/xml");
});

app.MapGet("/updates/notes/{fileName}", (string fileName) =>
{
    // A name with a directory part changes under GetFileName, fails the equality test and gets
    // 400, so only plain file names directly inside notesRoot are read.
    var normalized = Path.GetFileName(fileName);
    if (!string.Equals(normalized, fileName, StringComparison.Ordinal))
    {
        return Results.BadRequest();
    }

    var path = Path.Combine(notesRoot, normalized);
    return File.Exists(path)
        ? Results.Text(File.ReadAllText(path), "text/html; charset=utf-8")
        : Results.NotFound();
});

app.MapGet("/updates/packages/{fileName}", (string fileName) =>
{
    // Same plain-name check as for notes, applied to packagesRoot.
    var normalized = Path.GetFileName(fileName);
    if (!string.Equals(normalized, fileName, StringComparison.Ordinal))
    {
        return Results.BadRequest();
    }

    var path = Path.Combine(packagesRoot, normalized);
    // Range processing lets clients fetch parts of a package, for example to resume an interrupted
    // download.
    return File.Exists(path)
        ? Results.File(path, "application/zip", normalized, enableRangeProcessing: true)
        : Results.NotFound();
});

app.MapGet("/health", () => Results.Json(new { ok = true, appCast = File.Exists(appCastPath) }));

app.Run();

static void GeneratePackage(string appDirectory, string version, string dsaKeyPath, string certPath, string packagesRoot)
{
    if (!Directory.Exists(appDirectory))
    {
        throw new DirectoryNotFoundException($"App directory not found: {appDirectory}");
    }

    var fileName = $"DorvoZaSetup-{version}.zip";
    var zipPath = Path.Combine(packagesRoot, fileName);
    // CreateFromDirectory throws if the target exists, so rebuilding the same version replaces the
    // old zip.
    if (File.Exists(zipPath))
    {
        File.Delete(zipPath);
    }

    // With includeBaseDirectory false, the directory's contents sit at the zip root.
    ZipFile.CreateFromDirectory(appDirectory, zipPath, CompressionLevel.Optimal, includeBaseDirectory: false);

    // Both signatures cover these exact bytes, so the zip must not change after this read.
    var packageBytes = File.ReadAllBytes(zipPath);

    using var dsa = DSA.Create();
    dsa.ImportFromPem(File.ReadAllText(dsaKeyPath));
    var dsaSignatureBytes = dsa.SignData(packageBytes, HashAlgorithmName.SHA1);

    using var cert = new X509Certificate2(certPath, Environment.GetEnvironmentVariable("CERT_PASSWORD"));
    // A certificate whose key is not ECDSA yields null here and stops packaging.
    using var ecdsa = cert.GetECDsaPrivateKey()
        ?? throw new InvalidOperationException("Certificate has no ECDSA private key");
    var ecdsaSignatureBytes = ecdsa.SignData(packageBytes, HashAlgorithmName.SHA256);

    Console.WriteLine($"Package: {zipPath}");
    Console.WriteLine($"DSA signature: {Convert.ToBase64String(dsaSignatureBytes)}");
    Console.WriteLine($"ECDSA signature: {Convert.ToBase64String(ecdsaSignatureBytes)}");
}
