namespace DorvoZa.Identity.Services;

/// <summary>
/// The app environment as ChromiumAppSSOBrowser reads it (App.DorvoZaEnvironment). Declared here
/// because inside DorvoZa.Identity.Services the name App would otherwise find the namespace
/// DorvoZa.App.
/// </summary>
internal static class App
{
    /// <summary>DORVOZA_ENVIRONMENT (dev, staging, ...); "prod" when unset.</summary>
    public static string DorvoZaEnvironment =>
        Environment.GetEnvironmentVariable("DORVOZA_ENVIRONMENT") is { Length: > 0 } env ? env : "prod";
}
