using DorvoZa.DateTimeUtility;
using DorvoZa.Identity.Messages.TimeClock;
using DorvoZa.Payroll;

namespace DorvoZa.Identity.TimeClock;

/// <summary>
/// Time clock operations: punch clocks, pending punches, breaks and schedule issue dismissals.
/// </summary>
public interface ITimeClockManager
{
    Task<List<PunchClock>> GetAllEntries();
    Task<List<PunchClock>> GetAllEntries(BuDateTime buDateTime);
    Task<PunchClock> GetPunchClock(int empId);
    Task<bool> UpdatePendingPunches(PunchClock punches, string? sourceId);
    Task<bool> InsertPendingPunches(PunchClock punches);
    Task<PunchClock> GetPendingPunches(int empId, DateTime? time = null);
    Task<HashSet<string>> GetPunchesScheduleInvalidation(int employeeId);
    Task<bool> ClearPunchesScheduleInvalidation(int employeeId, IEnumerable<string> issueReasons);
    Task<TimeClockStatus> ProcessPunch(PunchRequest punch, PunchAction action);
    Task<BreakResult> CreateBreakWithEditMode(int empId, int depId, DateTime start, int mins);
}
