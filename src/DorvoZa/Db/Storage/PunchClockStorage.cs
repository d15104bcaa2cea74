using DorvoZa.Identity.Messages.TimeClock;
using DorvoZa.Payroll;
using MySqlConnector;

namespace DorvoZa.Db.Storage;

/// <summary>
/// Punch clocks in the EMS database (db/ems-timeclock.sql): the <c>punch_clock</c> row of an employee
/// (department, scheduled shift start), its <c>punch</c> rows, and the schedule issue reasons the employee
/// has dismissed (<c>schedule_invalidation</c>).
/// </summary>
public static class PunchClockStorage
{
    private const string PunchColumns = "id, employee_id, department_id, work_code, start_time, end_time, date_time, is_break, comment";

    /// <summary>The employee's punch clock with all its entries; department 0 and no shift start when it has no row.</summary>
    public static async Task<PunchClock> GetfromMySQL(MySqlConnection con, int empId) =>
        await ReadClock(con, empId) ?? new PunchClock { EmployeeId = empId, ClockEntries = await ReadPunches(con, empId, null, null) };

    /// <summary>
    /// The employee's pending punch clock for the day from <paramref name="time"/>: the entries starting within
    /// 24 hours of it, and the entries still open that started before; null when the employee has no punch clock.
    /// </summary>
    public static async Task<PunchClock?> GetPendingfromMySQL(MySqlConnection con, int empId, DateTime time)
    {
        return await ReadClock(con, empId, time, time.AddDays(1));
    }

    /// <summary>All punch clocks; with a date, each with only the entries counting for that date.</summary>
    public static async Task<List<PunchClock>> GetAllfromMySQL(MySqlConnection con, DateTime? date)
    {
        var ids = new List<int>();
        await using (var cmd = new MySqlCommand("SELECT employee_id FROM punch_clock ORDER BY employee_id", con))
        await using (var r = await cmd.ExecuteReaderAsync())
            while (await r.ReadAsync())
                ids.Add(r.GetInt32(0));

        var clocks = new List<PunchClock>();
        foreach (var id in ids)
        {
            var clock = (await ReadClock(con, id))!;
            if (date is { } d)
                clock.ClockEntries = [.. clock.ClockEntries.Where(e => e.DateTime.Date == d.Date)];
            clocks.Add(clock);
        }
        return clocks;
    }

    /// <summary>
    /// Writes the clock's values and stores its entries: an entry with an id updates that row of the
    /// employee, one without is added. False when a row to update is not there.
    /// </summary>
    public static async Task<bool> InsertToMySQL(MySqlConnection con, PunchClock punches)
    {
        await using var tx = await con.BeginTransactionAsync();
        await SaveClock(con, tx, punches);
        var ok = true;
        foreach (var e in punches.ClockEntries)
            ok &= e.Id is null ? await InsertPunch(con, tx, punches, e) : await UpdatePunch(con, tx, punches, e);
        await tx.CommitAsync();
        return ok;
    }

    /// <summary>
    /// Writes the clock's values and updates its stored entries. False, and nothing written, when an entry
    /// has no id or its row is not the employee's.
    /// </summary>
    public static async Task<bool> UpdateToMySQL(MySqlConnection con, PunchClock punches)
    {
        await using var tx = await con.BeginTransactionAsync();
        await SaveClock(con, tx, punches);
        foreach (var e in punches.ClockEntries)
        {
            if (e.Id is null || !await UpdatePunch(con, tx, punches, e))
            {
                await tx.RollbackAsync();
                return false;
            }
        }
        await tx.CommitAsync();
        return true;
    }

    /// <summary>The schedule issue reasons the employee has dismissed.</summary>
    public static async Task<HashSet<string>> GetScheduleInvalidationMySQL(MySqlConnection con, int employeeId)
    {
        await using var cmd = new MySqlCommand("SELECT reason FROM schedule_invalidation WHERE employee_id = @emp", con);
        cmd.Parameters.AddWithValue("@emp", employeeId);
        await using var r = await cmd.ExecuteReaderAsync();
        var reasons = new HashSet<string>();
        while (await r.ReadAsync())
            reasons.Add(r.GetString(0));
        return reasons;
    }

    /// <summary>Dismisses the given schedule issue reasons for the employee.</summary>
    public static async Task<bool> ClearScheduleInvalidationMySQL(MySqlConnection con, int employeeId, IEnumerable<string> issueReasons)
    {
        foreach (var reason in issueReasons)
        {
            await using var cmd = new MySqlCommand("INSERT IGNORE INTO schedule_invalidation (employee_id, reason) VALUES (@emp, @reason)", con);
            cmd.Parameters.AddWithValue("@emp", employeeId);
            cmd.Parameters.AddWithValue("@reason", reason);
            await cmd.ExecuteNonQueryAsync();
        }
        return true;
    }

    private static async Task<PunchClock?> ReadClock(MySqlConnection con, int empId, DateTime? from = null, DateTime? to = null)
    {
        PunchClock clock;
        await using (var cmd = new MySqlCommand("SELECT department_id, shift_start FROM punch_clock WHERE employee_id = @emp", con))
        {
            cmd.Parameters.AddWithValue("@emp", empId);
            await using var r = await cmd.ExecuteReaderAsync();
            if (!await r.ReadAsync())
                return null;
            clock = new PunchClock { EmployeeId = empId, DepartmentId = r.GetInt32(0), ShiftStart = r.IsDBNull(1) ? null : r.GetDateTime(1) };
        }
        clock.ClockEntries = await ReadPunches(con, empId, from, to);
        return clock;
    }

    private static async Task<PunchRequest[]> ReadPunches(MySqlConnection con, int empId, DateTime? from, DateTime? to)
    {
        var sql = $"SELECT {PunchColumns} FROM punch WHERE employee_id = @emp" +
            (from is null ? "" : " AND ((start_time >= @from AND start_time < @to) OR (end_time IS NULL AND start_time < @from))") +
            " ORDER BY start_time, id";
        await using var cmd = new MySqlCommand(sql, con);
        cmd.Parameters.AddWithValue("@emp", empId);
        cmd.Parameters.AddWithValue("@from", from);
        cmd.Parameters.AddWithValue("@to", to);
        await using var r = await cmd.ExecuteReaderAsync();
        var entries = new List<PunchRequest>();
        while (await r.ReadAsync())
        {
            entries.Add(new PunchRequest(r.GetInt32(1), r.GetInt32(2), r.IsDBNull(3) ? null : r.GetString(3))
            {
                Id = r.GetInt64(0),
                StartTime = r.IsDBNull(4) ? null : r.GetDateTime(4),
                EndTime = r.IsDBNull(5) ? null : r.GetDateTime(5),
                DateTime = r.GetDateTime(6),
                IsBreak = r.GetBoolean(7),
                Comment = r.IsDBNull(8) ? null : r.GetString(8),
            });
        }
        return [.. entries];
    }

    private static async Task SaveClock(MySqlConnection con, MySqlTransaction tx, PunchClock clock)
    {
        await using var cmd = new MySqlCommand(
            "INSERT INTO punch_clock (employee_id, department_id, shift_start) VALUES (@emp, @dep, @shift) " +
            "ON DUPLICATE KEY UPDATE department_id = VALUES(department_id), shift_start = VALUES(shift_start)", con, tx);
        cmd.Parameters.AddWithValue("@emp", clock.EmployeeId);
        cmd.Parameters.AddWithValue("@dep", clock.DepartmentId);
        cmd.Parameters.AddWithValue("@shift", clock.ShiftStart);
        await cmd.ExecuteNonQueryAsync();
    }

    private static async Task<bool> InsertPunch(MySqlConnection con, MySqlTransaction tx, PunchClock clock, PunchRequest e)
    {
        await using var cmd = new MySqlCommand(
            "INSERT INTO punch (employee_id, department_id, work_code, start_time, end_time, date_time, is_break, comment) " +
            "VALUES (@emp, @dep, @code, @start, @end, @date, @brk, @comment)", con, tx);
        AddPunchValues(cmd, clock, e);
        var added = await cmd.ExecuteNonQueryAsync() == 1;
        e.Id = cmd.LastInsertedId;
        return added;
    }

    private static async Task<bool> UpdatePunch(MySqlConnection con, MySqlTransaction tx, PunchClock clock, PunchRequest e)
    {
        await using var cmd = new MySqlCommand(
            "UPDATE punch SET department_id = @dep, work_code = @code, start_time = @start, end_time = @end, date_time = @date, " +
            "is_break = @brk, comment = @comment WHERE id = @id AND employee_id = @emp", con, tx);
        AddPunchValues(cmd, clock, e);
        cmd.Parameters.AddWithValue("@id", e.Id);
        return await cmd.ExecuteNonQueryAsync() == 1;
    }

    private static void AddPunchValues(MySqlCommand cmd, PunchClock clock, PunchRequest e)
    {
        cmd.Parameters.AddWithValue("@emp", clock.EmployeeId);
        cmd.Parameters.AddWithValue("@dep", e.DepartmentId != 0 ? e.DepartmentId : clock.DepartmentId);
        cmd.Parameters.AddWithValue("@code", e.WorkCode);
        cmd.Parameters.AddWithValue("@start", e.StartTime);
        cmd.Parameters.AddWithValue("@end", e.EndTime);
        cmd.Parameters.AddWithValue("@date", e.DateTime);
        cmd.Parameters.AddWithValue("@brk", e.IsBreak);
        cmd.Parameters.AddWithValue("@comment", e.Comment);
    }
}
