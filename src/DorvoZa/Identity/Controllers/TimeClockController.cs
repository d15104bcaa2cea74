using DorvoZa.Database;
using DorvoZa.Db;
using DorvoZa.DateTimeUtility;
using DorvoZa.Identity.TimeClock;
using DorvoZa.Identity.Messages;
using DorvoZa.Messages;
using DorvoZa.Payroll;
using DorvoZa.Settings;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using DorvoZa.Api.Attributes;

namespace DorvoZa.Identity.Controllers;

/// <summary>
/// Handles TimeClock operations.
/// </summary>
public class TimeClockController(ITimeClockManager timeClockManager) : BaseController<TimeClockController>()
{
    /// <summary>
    /// Retrieves all TimeClocks.
    /// </summary>
    /// <returns>A response object containing all TimeClocks.</returns>
    [EmsAuthorize(requires: AccessRights.TimeClockRead)]
    [HttpRequest(Request.All, idType: null)]
    public async Task<Response> GetAllEntries()
        => new OkResponse(await timeClockManager.GetAllEntries());

    /// <summary>
    /// Retrieves all time clock entries for the specified date.
    /// </summary>
    /// <param name="buDateTime">The date for which to retrieve time clock entries.</param>
    /// <returns>A response object containing all time clock entries for the specified date.</returns>
    [EmsAuthorize(requires: AccessRights.TimeClockRead)]
    [HttpRequest(Request.All, idType: PathIdType.DateTime)]
    public async Task<Response> GetAllEntries(DorvoZa.DateTimeUtility.BuDateTime buDateTime)
        => new OkResponse(await timeClockManager.GetAllEntries(buDateTime));

    /// <summary>
    /// Retrieves the time clock status.
    /// </summary>
    /// <returns>The time clock status.</returns>
    [HttpRequest(Request.Get, idType: null, relative: false, suffix: "status")]
    [EmsAuthorize(requires: AccessRights.TimeClockRead)]
    public async Task<Response> GetTimeClockStatus()
    {
        // The endpoint only reports whether this server is primary: tag 1 is declined when it is
        // not, ok when it is. A null transmitter counts as not primary because of the != true
        // comparison.
        if ((await ConHolder.GetLastTransmitter())?.PrimaryTransmitter != true)
            return new DeclinedResponse(tag: 1);
        return new OkResponse(tag: 1);
    }

    /// <summary>
    /// Retrieves the clock status for a specific employee.
    /// </summary>
    /// <param name="employeeId">The ID of the employee.</param>
    /// <param name="departmentId">The ID of the department.</param>
    /// <returns>A response object containing the clock status for the specified employee.</returns>
    [EmsAuthorize(requires: [AccessRights.TimeClockRead])]
    [HttpRequest(Request.Get, idType: PathIdType.Id, relative: false, suffix: "status", pins: ["employeeId", "departmentId"])]
    public async Task<Response> GetEmployeeClockStatus(int employeeId, int departmentId)
    {
        // Every clock endpoint repeats this check first, so no database work is done on a server
        // that is not primary.
        if ((await ConHolder.GetLastTransmitter())?.PrimaryTransmitter != true)
            return new DeclinedResponse(tag: 1);

        await using var con = await ConHolder.Get();
        var emm = new EmployeeManager(con);
        Employee emp = await emm.GetfromId(new(employeeId) { DepartmentId = departmentId, });
        // Ignored issues are stored as reason strings, and the filter trims each issue value
        // before looking it up, so values with surrounding whitespace still match a stored reason.
        HashSet<string> toIgnore = await timeClockManager.GetPunchesScheduleInvalidation(employeeId);
        // This rebuilds ScheduleIssues as a new collection and leaves the stored employee
        // unchanged; the dismissed issues are hidden only in this response.
        emp.ScheduleIssues = [.. emp.ScheduleIssues.Where(s => !toIgnore.Contains(s.Value.Trim()))];

        PunchClock? punches = await timeClockManager.GetPendingPunches(employeeId);

        // When there are no punches or no schedule issues, the response has empty arrays rather
        // than nulls, and Status falls back to Out.
        return new OkResponse(new
        {
            Status = emp?.ClockStatus ?? TimeClockStatus.Out,
            Schedule = emp?.ScheduleIssues ?? [],
            Breaks = punches?.CheckBreaks() ?? [],
            ClockIns = punches?.InvalidPunches() ?? [],
            Time = BuDateTime.Now,
        });
    }

    /// <summary>
    /// Retrieves the breaks for a specific employee.
    /// </summary>
    /// <param name="employeeId">The ID of the employee.</param>
    /// <param name="departmentId">The ID of the department.</param>
    /// <returns>A response object containing the breaks for the specified employee.</returns>
    [EmsAuthorize(requires: AccessRights.TimeClockRead)]
    [HttpRequest(Request.Get, idType: PathIdType.Id, relative: false, suffix: "breaks", pins: ["employeeId", "departmentId"])]
    public async Task<Response> GetEmployeeBreaks(int employeeId, int departmentId)
    {
        if ((await ConHolder.GetLastTransmitter())?.PrimaryTransmitter != true)
            return new DeclinedResponse(tag: 1);

        // The ignore set is passed to CheckBreaks here, whereas the status endpoint calls
        // CheckBreaks without it, so the two endpoints can report different breaks.
        HashSet<string> toIgnore = await timeClockManager.GetPunchesScheduleInvalidation(employeeId);
        PunchClock? punches = await timeClockManager.GetPendingPunches(employeeId);

        // A missing punch clock yields an ok response with a null body rather than a decline.
        return new OkResponse(punches == null ? null : punches.CheckBreaks(toIgnore));
    }

    /// <summary>
    /// Ignores a schedule invalidation for a specific employee.
    /// </summary>
    /// <param name="employeeId">The ID of the employee.</param>
    /// <param name="departmentId">The ID of the department.</param>
    /// <returns>A response object indicating the success of the operation.</returns>
    [EmsAuthorize(requires: AccessRights.TimeClockWrite)]
    [HttpRequest(Request.Post, idType: PathIdType.Id, relative: false, suffix: "ignore-schedule-invalidation", pins: ["employeeId", "departmentId"])]
    public async Task<Response> IgnoreScheduleInvalidaton(int employeeId, int departmentId)
    {
        if ((await ConHolder.GetLastTransmitter())?.PrimaryTransmitter != true)
            return new DeclinedResponse(tag: 1);
        await using var con = await ConHolder.Get();

        EmployeeManager emm = new(con);
        Employee emp = await emm.GetfromId(new(employeeId) { DepartmentId = departmentId, });
        // Every current schedule issue reason is passed along, so one call dismisses all of the
        // employee's present issues at once.
        await timeClockManager.ClearPunchesScheduleInvalidation(employeeId, emp.ScheduleIssues.Values);
        return new OkResponse();
    }

    /// <summary>
    /// Processes a primary time clock punch action and returns the result.
    /// 
    /// This endpoint handles the core time tracking operations:
    /// - Punch In (start work shift)
    /// - Punch Out (end work shift)  
    /// - Start Break (begin break period)
    /// - End Break (return from break)
    /// 
    /// After processing, the employee's new clock status is returned.
    /// </summary>
    /// <param name="action">The punch action to process (In, Out, Break, EndBreak)</param>
    /// <param name="punch">Complete punch information including timestamps and work code</param>
    /// <returns>Response containing the employee's new clock status</returns>
    [HttpRequest(Request.Post, idType: PathIdType.Id)]
    [EmsAuthorize(requires: AccessRights.TimeClockWrite)]
    public async Task<Response> ProcessPunchClock(DorvoZa.Identity.Messages.TimeClock.PunchAction action, DorvoZa.Identity.Messages.TimeClock.PunchRequest punch)
    {
        if ((await ConHolder.GetLastTransmitter())?.PrimaryTransmitter != true)
            return new DeclinedResponse(tag: 1);
        await using var con = await ConHolder.Get();

        var result = await timeClockManager.ProcessPunch(punch, action);
        return new OkResponse(result);
    }

    /// <summary>
    /// Retrieves the pending clock for a specific employee.
    /// </summary>
    /// <param name="employeeId">The ID of the employee.</param>
    /// <param name="departmentId">The ID of the department.</param>
    /// <param name="buDateTime">The date and time for which to retrieve the pending clock.</param>
    /// <returns>A response object containing the pending clock for the specified employee.</returns>
    [HttpRequest(Request.Get, idType: PathIdType.Id, relative: false, suffix: "pending", pins: ["employeeId", "departmentId"])]
    [EmsAuthorize(requires: AccessRights.TimeClockRead)]
    public async Task<Response> GetPendingClock(int employeeId, int departmentId, BuDateTime? buDateTime = null)
    {
        if ((await ConHolder.GetLastTransmitter())?.PrimaryTransmitter != true)
            return new DeclinedResponse(tag: 1);
        await using var con = await ConHolder.Get();
        var punches = await timeClockManager.GetPendingPunches(employeeId, buDateTime);
        return new OkResponse(punches);
    }

    /// <summary>
    /// Updates the pending punches for a specific employee.
    /// </summary>
    /// <param name="punches">The punches to update.</param>
    /// <param name="employeeId">The ID of the employee.</param>
    /// <param name="departmentId">The ID of the department.</param>
    /// <returns>A response object indicating the result of the update operation.</returns>
    [HttpRequest(Request.Put, idType: PathIdType.Id, relative: false, suffix: "pending", pins: ["employeeId", "departmentId"])]
    [EmsAuthorize(requires: AccessRights.TimeClockWrite)]
    public async Task<Response> UpdatePendingPunches(PunchClock punches, int employeeId, int departmentId)
    {
        if ((await ConHolder.GetLastTransmitter())?.PrimaryTransmitter != true)
            return new DeclinedResponse(tag: 1);
        await using var con = await ConHolder.Get();
        // The body's ids must match the path ids, so a caller cannot write another employee's
        // clock through this route.
        if (punches.EmployeeId != employeeId || punches.DepartmentId != departmentId)
            return new DeclinedResponse("Invallid request", tag: 3);

        // A false result from storage becomes tag 3; storage exceptions are rethrown by the
        // manager as UpdatePunchesException and are not turned into a decline here.
        if (!await timeClockManager.UpdatePendingPunches(punches, null))
            return new DeclinedResponse("Could not update pending clock", tag: 3);
        return new OkResponse();
    }

    /// <summary>
    /// Puts a break period into edit mode, allowing modifications to the scheduled break length.
    /// This would create a new punch record and swap it out with the original punch for the break period.
    /// </summary>
    /// <param name="employeeId">The ID of the employee.</param>
    /// <param name="departmentId">The ID of the department.</param>
    /// <param name="buDateTime">The start time of the break period.</param>
    /// <param name="breakLength">The new length of the break period in minutes.</param>
    /// <returns>A response object indicating the result of the edit mode operation.</returns>
    /// <remarks>
    /// Utilizing the end point may result in adding 1 or more punches to facilitate the break period edit mode in the middle of the PunchClock of the employee.
    /// </remarks>
    [HttpRequest(Request.Post, idType: PathIdType.Id, relative: false, suffix: "edit-break", pins: ["employeeId", "departmentId"])]
    [EmsAuthorize(requires: AccessRights.TimeClockWrite)]
    public async Task<Response> PutEditMode(int employeeId, int departmentId, [FromQuery] BuDateTime? buDateTime, [FromQuery] int breakLength)
    {
        if ((await ConHolder.GetLastTransmitter())?.PrimaryTransmitter != true)
            return new DeclinedResponse(tag: 1);
        await using var con = await ConHolder.Get();
        // The non-nullable Value is read, so a request without buDateTime throws instead of being
        // declined.
        BreakResult res = await timeClockManager.CreateBreakWithEditMode(employeeId, departmentId, buDateTime!.Value, breakLength);

        if (!res.Success)
            return new DeclinedResponse(res.ClientMessage, tag: 3);

        return new OkResponse();
    }

    /// <summary>
    /// Inserts a new punch record for adjustment purposes.
    /// This allows managers to add missing punches or corrections.
    /// </summary>
    /// <param name="employeeId">The ID of the employee.</param>
    /// <param name="departmentId">The ID of the department.</param>
    /// <param name="punch">The punch record to insert.</param>
    /// <returns>A response object indicating the result of the insert operation.</returns>
    [HttpRequest(Request.Post, idType: PathIdType.Id, relative: false, suffix: "insert-punch", pins: ["employeeId", "departmentId"])]
    [EmsAuthorize(requires: AccessRights.TimeClockWrite)]
    public async Task<Response> PostInsertPunch(int employeeId, int departmentId, DorvoZa.Identity.Messages.TimeClock.PunchRequest punch)
    {
        if ((await ConHolder.GetLastTransmitter())?.PrimaryTransmitter != true)
            return new DeclinedResponse(tag: 1);

        await using var con = await ConHolder.Get();

        // Get the employee's punch clock and replace its entries with the new punch
        var pc = await timeClockManager.GetPunchClock(employeeId);
        // Only the new punch is sent for insert; the existing entries are dropped from this copy
        // so they are not inserted a second time.
        pc.ClockEntries = [punch];

        if (!await timeClockManager.InsertPendingPunches(pc))
            return new DeclinedResponse(tag: 3);

        // Success and failure both carry tag 3, so callers have to tell them apart by the response
        // type.
        return new OkResponse(tag: 3);
    }
}
