namespace SYSAFEN.Identity.Internal;

/// <summary>
/// Appends one timestamped line to %APPDATA%/SYSAFEN/Identity/log-errors.txt, for failures of the log
/// transport itself. Best-effort: a failed write is dropped.
/// </summary>
internal static class LogErrorFile
{
    public static string FilePath => Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SYSAFEN", global::SYSAFEN.SYSAFEN.IDENTITY, "log-errors.txt");

    public static void Write(string message)
    {
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath)!);
            System.IO.File.AppendAllText(FilePath, $"{DateTimeOffset.Now:O} {message}{Environment.NewLine}");
        }
        catch
        {
        }
    }
}
