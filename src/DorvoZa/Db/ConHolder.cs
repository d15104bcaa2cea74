using DorvoZa.Identity.Messages.TimeClock;
using DorvoZa.Payroll;
using DorvoZa.Settings;
using MySqlConnector;

namespace DorvoZa.Db;

/// <summary>A source of connections to the EMS database.</summary>
public interface IDbContextConnection
{
    /// <summary>An open connection of its own, for the caller to dispose.</summary>
    MySqlConnection GetOrNewConnection();
}

/// <summary>The last transmitter registered in the EMS database: whether this server is the primary one.</summary>
public record Transmitter(bool PrimaryTransmitter);

/// <summary>
/// Static access to the EMS database (<see cref="DbSettings.ConnectionString"/>).
/// </summary>
public static class ConHolder
{
    /// <summary>An open connection.</summary>
    public static async Task<MySqlConnection> Get()
    {
        var con = new MySqlConnection(DbSettings.ConnectionString);
        await con.OpenAsync();
        return con;
    }

    /// <summary>The newest transmitter row; null when there is none.</summary>
    public static async Task<Transmitter?> GetLastTransmitter()
    {
        await using var con = await Get();
        await using var cmd = new MySqlCommand("SELECT primary_transmitter FROM transmitter ORDER BY id DESC LIMIT 1", con);
        return await cmd.ExecuteScalarAsync() is { } value and not DBNull ? new Transmitter(Convert.ToBoolean(value)) : null;
    }

    /// <summary>The formatted form of a work code id; null when the id has none.</summary>
    public static string? WorkCodeIdToFmt(string? workCodeId)
    {
        if (workCodeId is null)
            return null;
        using var con = new MySqlConnection(DbSettings.ConnectionString);
        con.Open();
        using var cmd = new MySqlCommand("SELECT fmt FROM work_code WHERE id = @id", con);
        cmd.Parameters.AddWithValue("@id", workCodeId);
        return cmd.ExecuteScalar() as string;
    }

    /// <summary>
    /// Fills a missing department on the punch from the employee, and on the punch clock from the punch.
    /// </summary>
    public static bool TryAssignDepFromId(PunchRequest punch, PunchClock punches, Employee? emp)
    {
        if (punch.DepartmentId == 0 && emp is not null)
            punch.DepartmentId = emp.DepartmentId;
        if (punches.DepartmentId == 0)
            punches.DepartmentId = punch.DepartmentId;
        return punch.DepartmentId != 0 && punches.DepartmentId != 0;
    }
}

/// <summary>Reads employees from the EMS database.</summary>
public class EmployeeManager(MySqlConnection con)
{
    /// <summary>
    /// The employee with <paramref name="key"/>'s id (and department, when it names one), with its work
    /// code, schedule issues and clock status; null when there is none.
    /// </summary>
    public async Task<Employee?> GetfromId(Employee key)
    {
        Employee emp;
        await using (var cmd = new MySqlCommand(
            "SELECT e.department_id, COALESCE(w.fmt, e.work_code) FROM employee e LEFT JOIN work_code w ON w.id = e.work_code " +
            "WHERE e.id = @id AND (@dep = 0 OR e.department_id = @dep)", con))
        {
            cmd.Parameters.AddWithValue("@id", key.Id);
            cmd.Parameters.AddWithValue("@dep", key.DepartmentId);
            await using var r = await cmd.ExecuteReaderAsync();
            if (!await r.ReadAsync())
                return null;
            emp = new Employee(key.Id) { DepartmentId = r.GetInt32(0), WorkCodeFmt = r.IsDBNull(1) ? null : r.GetString(1) };
        }

        await using (var cmd = new MySqlCommand("SELECT issue_key, reason FROM schedule_issue WHERE employee_id = @id", con))
        {
            cmd.Parameters.AddWithValue("@id", key.Id);
            await using var r = await cmd.ExecuteReaderAsync();
            while (await r.ReadAsync())
                emp.ScheduleIssues[r.GetString(0)] = r.GetString(1);
        }

        // On a break while a break is open, in while a work entry is open, out otherwise.
        await using (var cmd = new MySqlCommand(
            "SELECT is_break FROM punch WHERE employee_id = @id AND start_time IS NOT NULL AND end_time IS NULL", con))
        {
            cmd.Parameters.AddWithValue("@id", key.Id);
            await using var r = await cmd.ExecuteReaderAsync();
            var open = new List<bool>();
            while (await r.ReadAsync())
                open.Add(r.GetBoolean(0));
            emp.ClockStatus = open.Contains(true) ? TimeClockStatus.Break : open.Contains(false) ? TimeClockStatus.In : TimeClockStatus.Out;
        }
        return emp;
    }
}
