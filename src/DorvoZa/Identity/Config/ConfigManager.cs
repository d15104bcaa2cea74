namespace DorvoZa.Identity.Config;

/// <summary>
/// Where DorvoZa keeps its files on this machine.
/// </summary>
public static class ConfigManager
{
    /// <summary>
    /// The folder named by DORVOZA_DATA_DIR when set, else "DorvoZa" under the machine-wide
    /// application data folder.
    /// </summary>
    public static string DataDirectory =>
        Environment.GetEnvironmentVariable("DORVOZA_DATA_DIR") is { Length: > 0 } dir
            ? dir
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "DorvoZa");

    /// <summary>
    /// Path of the signed license file (license.json in the data folder).
    /// </summary>
    public static string? GetLicenseFilePath() => Path.Combine(DataDirectory, "license.json");
}
