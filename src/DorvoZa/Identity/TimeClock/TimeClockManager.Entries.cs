using DorvoZa.DateTimeUtility;
using DorvoZa.Db.Storage;
using DorvoZa.Payroll;
using Entry = DorvoZa.Identity.Messages.TimeClock.PunchRequest;

namespace DorvoZa.Identity.TimeClock;

public partial class TimeClockManager
{
    /// <summary>All punch clocks with all their entries.</summary>
    public async Task<List<PunchClock>> GetAllEntries()
    {
        await using var conClone = con.GetOrNewConnection();
        return await PunchClockStorage.GetAllfromMySQL(conClone, null);
    }

    /// <summary>All punch clocks, each with the entries counting for the given date.</summary>
    public async Task<List<PunchClock>> GetAllEntries(BuDateTime buDateTime)
    {
        await using var conClone = con.GetOrNewConnection();
        return await PunchClockStorage.GetAllfromMySQL(conClone, buDateTime);
    }

    /// <summary>
    /// Adds a break from <paramref name="start"/> to <paramref name="end"/> inside the employee's work entry
    /// that covers it.
    /// </summary>
    private async Task<BreakResult> AddBreak(int empId, int depId, DateTime start, DateTime end)
    {
        if (end <= start)
            return new BreakResult(false, "The break must have a length");

        var punches = await GetPunchClock(empId);
        var work = punches.ClockEntries.FirstOrDefault(e =>
            !e.IsBreak && e.StartTime <= start && (e.EndTime is null || end <= e.EndTime));
        if (work is null)
            return new BreakResult(false, "No work period covers the break");

        var clock = punches.CloneWithIndividualValues(ignoreClockEntries: true, clockEntries:
        [
            new Entry(empId, depId, work.WorkCode)
            {
                StartTime = start,
                EndTime = end,
                DateTime = work.DateTime,
                IsBreak = true,
            },
        ]);
        return await InsertPendingPunches(clock) ? new BreakResult(true) : new BreakResult(false, "Could not add the break");
    }
}
