namespace DorvoZa.Settings;

/// <summary>
/// The EMS database (MySQL/MariaDB): the connection string "ConnectionStrings:Ems" of the program's settings.
/// </summary>
public static class DbSettings
{
    public static string? ConnectionString { get; set; }
}
