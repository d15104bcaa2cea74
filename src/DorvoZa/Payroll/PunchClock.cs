using Entry = DorvoZa.Identity.Messages.TimeClock.PunchRequest;

namespace DorvoZa.Payroll;

/// <summary>Where an employee stands on the clock.</summary>
public enum TimeClockStatus
{
    In,
    Out,
    Break,
}

/// <summary>The outcome of a break edit; <see cref="ClientMessage"/> says why it failed.</summary>
public record BreakResult(bool Success, string? ClientMessage = null);

/// <summary>
/// Schedule issues of an employee: issue key to reason.
/// </summary>
public class ScheduleIssueSet : Dictionary<string, string>
{
    public void Add(KeyValuePair<string, string> issue) => Add(issue.Key, issue.Value);
}

/// <summary>
/// An employee as the time clock sees it. Constructed with an id (and a department) it is also the key
/// <see cref="DorvoZa.Db.EmployeeManager.GetfromId"/> looks up.
/// </summary>
public class Employee(int id)
{
    public int Id { get; } = id;

    public int DepartmentId { get; set; }

    /// <summary>The employee's work code in its formatted form.</summary>
    public string? WorkCodeFmt { get; set; }

    public TimeClockStatus ClockStatus { get; set; } = TimeClockStatus.Out;

    public ScheduleIssueSet ScheduleIssues { get; set; } = [];
}

/// <summary>
/// An employee's punch clock: the shift it belongs to and its entries.
/// </summary>
public class PunchClock
{
    public const string BreakNotEnded = "Break not ended";
    public const string BreakOutsideShift = "Break outside the shift";

    public int EmployeeId { get; set; }

    public int DepartmentId { get; set; }

    /// <summary>The scheduled start of the shift.</summary>
    public DateTime? ShiftStart { get; set; }

    public Entry[] ClockEntries { get; set; } = [];

    /// <summary>
    /// A copy with this clock's own values; its entries are <paramref name="clockEntries"/> when given,
    /// else none (<paramref name="ignoreClockEntries"/>) or these entries.
    /// </summary>
    public PunchClock CloneWithIndividualValues(bool ignoreClockEntries, Entry[]? clockEntries = null) => new()
    {
        EmployeeId = EmployeeId,
        DepartmentId = DepartmentId,
        ShiftStart = ShiftStart,
        ClockEntries = clockEntries ?? (ignoreClockEntries ? [] : [.. ClockEntries]),
    };

    /// <summary>The break issues: a break not ended, a break outside every work entry.</summary>
    public string[] CheckBreaks(HashSet<string>? toIgnore = null)
    {
        var issues = new List<string>();
        var work = ClockEntries.Where(e => !e.IsBreak && e.StartTime is not null).ToArray();
        foreach (var b in ClockEntries.Where(e => e.IsBreak))
        {
            if (b.EndTime is null)
                issues.Add(BreakNotEnded);
            if (!work.Any(w => w.StartTime <= b.StartTime && (w.EndTime is null || (b.EndTime ?? b.StartTime) <= w.EndTime)))
                issues.Add(BreakOutsideShift);
        }
        return [.. issues.Where(i => toIgnore?.Contains(i) != true)];
    }

    /// <summary>Entries without a start, or ending before they start.</summary>
    public Entry[] InvalidPunches() =>
        [.. ClockEntries.Where(e => e.StartTime is null || e.EndTime < e.StartTime)];
}
