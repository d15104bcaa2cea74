namespace DorvoZa.Identity.Models;

/// <summary>The account blob KeychainService keeps (one JSON value per keychain service).</summary>
public sealed class StoredAccount
{
}

public static class IdentityConstants
{
    public const string KeychainAccount = "DorvoZa";
    public const string KeychainServiceName = "DorvoZa.Identity";
}

public static class HttpiConfig
{
    /// <summary>Single-quotes a value for a POSIX shell line (also the line `security -i` reads).</summary>
    public static string ShellQuote(string value) => "'" + value.Replace("'", "'\\''") + "'";
}

public static class FilesystemUtils
{
    /// <summary>The running app's name (the entry assembly).</summary>
    public static string CurrentApp => AppInfo.Name;

    public static string DataPath() => AppPaths.ConfigDir;
}

/// <summary>Announcements shown to the user; NullAnnouncementService shows none.</summary>
public interface IAnnouncementService
{
}
