using DorvoZa.Db;
using DorvoZa.Db.Storage;
using DorvoZa.Identity.Messages.TimeClock;
using DorvoZa.Payroll;
using DorvoZa.Settings;
using System.Net.Http.Json;
using Entry = DorvoZa.Identity.Messages.TimeClock.PunchRequest;

namespace DorvoZa.Identity.TimeClock;

/// <summary>
/// Manages time clock operations including punch processing, break management, and pending clock entries.
/// </summary>
/// <param name="con">Database connection used to retrieve and persist time-clock data.</param>
public partial class TimeClockManager(IDbContextConnection con) : ITimeClockManager
{
    // Time zone used for stored punch dates
    private static readonly TimeZoneInfo StorageTimeZone = TimeZoneInfo.FindSystemTimeZoneById("Eastern Standard Time");

    /// <summary>
    /// Retrieves the complete punch clock data for a specified employee.
    /// </summary>
    /// <param name="empId">The employee ID.</param>
    /// <returns>The punch clock data for the employee.</returns>
    /// <exception cref="PunchClockGetException">Thrown when database retrieval fails.</exception>
    public async Task<PunchClock> GetPunchClock(int empId)
    {
        try
        {
            await using var conClone = con.GetOrNewConnection();
            return await PunchClockStorage.GetfromMySQL(conClone, empId);
        }
        catch (Exception e)
        {
            // The failure is logged before it is wrapped, because the wrapper keeps only the
            // message and loses the stack trace.
            await Logger.LogAsync(e);
            throw new PunchClockGetException(empId, e.Message);
        }
    }

    /// <summary>
    /// Saves pending punch corrections or edits.
    /// </summary>
    /// <param name="punches">The punch clock data to save.</param>
    /// <param name="sourceId">Optional identifier of the source making the update.</param>
    /// <returns>True if the update was successful; otherwise, false.</returns>
    /// <exception cref="UpdatePunchesException">Thrown when the update operation fails.</exception>
    public async Task<bool> UpdatePendingPunches(PunchClock punches, string? sourceId)
    {
        try
        {
            await using var conClone = con.GetOrNewConnection();
            return await PunchClockStorage.UpdateToMySQL(conClone, punches);
        }
        catch (Exception e)
        {
            await Logger.LogAsync(e);
            throw new UpdatePunchesException(sourceId, e.Message);
        }
    }

    /// <summary>
    /// Inserts new pending punch records into the database.
    /// </summary>
    /// <param name="punches">The punch clock data containing entries to insert.</param>
    /// <returns>True if the insert was successful; otherwise, false.</returns>
    /// <exception cref="InsertPunchesException">Thrown when the insert operation fails.</exception>
    public async Task<bool> InsertPendingPunches(PunchClock punches)
    {
        try
        {
            await using var conClone = con.GetOrNewConnection();
            return await PunchClockStorage.InsertToMySQL(conClone, punches);
        }
        catch (Exception e)
        {
            await Logger.LogAsync(e);
            throw new InsertPunchesException(e.Message);
        }
    }

    /// <summary>
    /// Retrieves the pending (current, unsaved) punch clock data for an employee.
    /// </summary>
    /// <param name="empId">The employee ID.</param>
    /// <param name="time">Optional time hint used to disambiguate overnight shifts. When null, the local start of today converted to Eastern time is used.</param>
    /// <returns>The pending punch clock data.</returns>
    /// <exception cref="PunchClockGetException">Thrown when database retrieval fails.</exception>
    public async Task<PunchClock> GetPendingPunches(int empId, DateTime? time = null)
    {
        try
        {
            await using var conClone = con.GetOrNewConnection();
            // Without a time hint, the local midnight of today is converted into Eastern time. For
            // example, midnight in a zone three hours behind Eastern becomes 03:00 Eastern.
            return await PunchClockStorage.GetPendingfromMySQL(conClone, empId, time ?? TimeZoneInfo.ConvertTime(DateTime.Today, StorageTimeZone));
        }
        catch (Exception e)
        {
            await Logger.LogAsync(e);
            throw new PunchClockGetException(empId, e.Message);
        }
    }

    /// <summary>
    /// Retrieves the collection of schedule issues that should be invalidated for an employee.
    /// </summary>
    /// <param name="employeeId">The employee ID.</param>
    /// <returns>A collection of schedule issue reasons to invalidate.</returns>
    public async Task<HashSet<string>> GetPunchesScheduleInvalidation(int employeeId)
    {
        await using var conClone = con.GetOrNewConnection();
        return await PunchClockStorage.GetScheduleInvalidationMySQL(conClone, employeeId);
    }

    /// <summary>
    /// Clears schedule issue invalidations for an employee.
    /// </summary>
    /// <param name="employeeId">The employee ID.</param>
    /// <param name="issueReasons">Collection of schedule issue reasons to clear.</param>
    /// <returns>True if the operation was successful; otherwise, false.</returns>
    public async Task<bool> ClearPunchesScheduleInvalidation(int employeeId, IEnumerable<string> issueReasons)
    {
        await using var conClone = con.GetOrNewConnection();
        return await PunchClockStorage.ClearScheduleInvalidationMySQL(conClone, employeeId, issueReasons);
    }

    /// <summary>
    /// Adds the punch to the pending punch clock data and re-fetches the clock status.
    /// </summary>
    /// <param name="punch">The punch request containing punch information.</param>
    /// <param name="action">The punch action type.</param>
    /// <returns>The updated clock status after processing the punch.</returns>
    public async Task<TimeClockStatus> ProcessPunch(Entry punch, PunchAction action)
    {
        await using var conClone = con.GetOrNewConnection();
        EmployeeManager emm = new(conClone);

        Employee? emp = await emm.GetfromId(new(punch.EmployeeId) { DepartmentId = punch.DepartmentId });
        // Adding the punch changes the stored clock status, so the employee is fetched again
        // below; the first copy is stale after this call.
        await AddPendingPunch(punch, action, emp);
        // Re-grab Employee after refreshed ClockStatus
        emp = await emm.GetfromId(new(punch.EmployeeId) { DepartmentId = punch.DepartmentId });
        // An employee that cannot be found is reported as Out.
        return emp?.ClockStatus ?? TimeClockStatus.Out;
    }

    /// <summary>
    /// Adds a new pending punch clock entry or updates an existing punch clock entry.
    /// </summary>
    /// <param name="punch">The punch request information.</param>
    /// <param name="action">The punch action type (In, Out, Break, EndBreak).</param>
    /// <param name="emp">The employee data.</param>
    /// <returns>True if the operation completed successfully; otherwise, false.</returns>
    public async Task<bool> AddPendingPunch(Entry punch, PunchAction action, Employee? emp)
    {
        var punches = await GetPunchClock(punch.EmployeeId);

        // Add department data
        ConHolder.TryAssignDepFromId(punch, punches, emp);

        // If trying to punch in before shift start time update Punch Clock shift start to match (this is mainly needed for reporting
        // based on scheduled hours
        if (action == PunchAction.In && punch.StartTime < punches.ShiftStart)
            punches.ShiftStart = punch.StartTime;

        PunchAction workingAction = action;

        // If this doesn't start with a punch in turn into pending punch clock, insert at start, and re-grab
        if (punches.ClockEntries.Length == 0 && action != PunchAction.In)
        {
            PunchClock copiedPunches = punches.CloneWithIndividualValues(ignoreClockEntries: true);
            // The employee's work code is needed for the seeded entries, so nothing is written
            // when the employee is unknown.
            if (emp is null)
                return false;

            copiedPunches.ClockEntries =
            [
                new Entry(punch.EmployeeId, punch.DepartmentId, emp.WorkCodeFmt)
                {
                    StartTime = punches.ShiftStart,
                    EndTime = punches.ShiftStart,
                },
                new Entry(punch.EmployeeId, punch.DepartmentId, emp.WorkCodeFmt)
                {
                    StartTime = punch.StartTime,
                },
            ];

            if (!await InsertPendingPunches(copiedPunches))
                return false;

            // Get a fresh copy with the punch clock in
            punches = await GetPunchClock(punch.EmployeeId);
        }

        // Invalidate any breaks before inserting or updating
        Entry? match = punches.ClockEntries.FirstOrDefault(e =>
            e.Match(new Entry(false, punch.StartTime)) ||
            e.Match(new Entry(true, punch.StartTime)));

        if (match != null)
        {
            match.StartTime = match.EndTime;
            match.IsBreak = false;

            // The result of this insert is ignored; the method goes on with the reloaded clock
            // either way.
            await InsertPendingPunches(punches.CloneWithIndividualValues(ignoreClockEntries: false, [match]));

            // Get a fresh copy with the punch clock in
            punches = await GetPunchClock(punch.EmployeeId);
        }

        // Act on action type
        match = punches.ClockEntries.FirstOrDefault(e => e.Match(punch, workingAction));
        if (match != null)
        {
            match.StartTime = punch.StartTime;
            match.EndTime = punch.EndTime;
            // When the work code id has no formatted form, the raw code is stored.
            match.WorkCode = ConHolder.WorkCodeIdToFmt(punch.WorkCode) ?? punch.WorkCode;

            await UpdatePendingPunches(punches, null);
        }
        else
        {
            // Add the entry
            var punchClock = punches.CloneWithIndividualValues(
                ignoreClockEntries: true,
                clockEntries: [new Entry(punch.EmployeeId, punch.DepartmentId, punch.WorkCode)
                {
                    StartTime = punch.StartTime,
                    EndTime = punch.EndTime,
                    DateTime = punch.DateTime,
                    IsBreak = workingAction != PunchAction.In && workingAction != PunchAction.Out,
                    Comment = punch.Comment,
                }]);

            if (!await InsertPendingPunches(punchClock))
                return false;
        }
        return true;
    }

    /// <summary>
    /// Inserts a new start and canceled punches to facilitate a clock period edit mode.
    /// </summary>
    /// <param name="empId">The employee ID.</param>
    /// <param name="depId">The department ID.</param>
    /// <param name="start">The start time of the period to edit.</param>
    /// <param name="mins">The length of the period to edit in minutes.</param>
    /// <returns>The result of the edit mode operation.</returns>
    public Task<BreakResult> CreateBreakWithEditMode(int empId, int depId, DateTime start, int mins) => AddBreak(empId, depId, start, start.AddMinutes(mins));
}
