namespace DorvoZa.Identity;

/// <summary>
/// Machine-wide data folders of the app (%ProgramData%\DorvoZa\&lt;name&gt;).
/// </summary>
public static class CommonConfigurationPaths
{
    public static string ResolveDataPath(string name) =>
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "DorvoZa", name);
}
