namespace DorvoZa.Identity;

public static partial class AppPaths
{
    /// <summary>
    /// The user's settings folder (credentials.dat, DorvoZa.psk, the SSO browser profile).
    /// DORVOZA_CONFIG_DIR points it elsewhere; it is read on every call.
    /// </summary>
    public static string ConfigDir =>
        Environment.GetEnvironmentVariable("DORVOZA_CONFIG_DIR") is { Length: > 0 } dir
            ? dir
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DorvoZa");
}
