namespace DorvoZa.Auth;

/// <summary>
/// Where PersistentTokenStorage keeps its files: the current ones in the user's local application
/// data, the legacy desktop ones in the folder beside the program that earlier versions used.
/// </summary>
public static class TokenStoragePaths
{
    private static string CurrentUserFolder =>
        Directory.CreateDirectory(Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DorvoZa-SMU")).FullName;

    private static string LegacyDesktopFolder => Path.Combine(AppContext.BaseDirectory, "DorvoZa-SMU");

    public static string CurrentUserAccessTokenPath => Path.Combine(CurrentUserFolder, "auth-token.json");
    public static string CurrentUserRefreshTokenPath => Path.Combine(CurrentUserFolder, "refresh-token.json");
    public static string PreviousUsersPath => Path.Combine(CurrentUserFolder, "previous-users.json");
    public static string LegacyDesktopAccessTokenPath => Path.Combine(LegacyDesktopFolder, "auth-token.json");
    public static string LegacyDesktopRefreshTokenPath => Path.Combine(LegacyDesktopFolder, "refresh-token.json");
}
