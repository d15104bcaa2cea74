using DorvoZa.Db;
using DorvoZa.Settings;
using MySqlConnector;

namespace DorvoZa.Database;

/// <summary>
/// Hands out open connections to the EMS database named by <see cref="DbSettings.ConnectionString"/>.
/// </summary>
public sealed class DbContextConnection : IDbContextConnection
{
    public MySqlConnection GetOrNewConnection()
    {
        var con = new MySqlConnection(DbSettings.ConnectionString);
        con.Open();
        return con;
    }
}
