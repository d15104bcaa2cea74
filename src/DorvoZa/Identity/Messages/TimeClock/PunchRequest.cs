using System.Text.Json.Serialization;

namespace DorvoZa.Identity.Messages.TimeClock;

/// <summary>
/// What a punch does: start or end the shift, start or end a break.
/// </summary>
public enum PunchAction
{
    In,
    Out,
    Break,
    EndBreak,
}

/// <summary>
/// One punch clock entry: a work period or a break from <see cref="StartTime"/> to <see cref="EndTime"/>
/// (open while <see cref="EndTime"/> is null). It is also the body of a punch request.
/// </summary>
public class PunchRequest
{
    [JsonConstructor]
    public PunchRequest() { }

    public PunchRequest(int employeeId, int departmentId, string? workCode)
        => (EmployeeId, DepartmentId, WorkCode) = (employeeId, departmentId, workCode);

    public PunchRequest(bool isBreak, DateTime? startTime)
        => (IsBreak, StartTime) = (isBreak, startTime);

    /// <summary>The stored entry's row id; null for an entry not stored yet.</summary>
    public long? Id { get; set; }

    public int EmployeeId { get; set; }

    public int DepartmentId { get; set; }

    public string? WorkCode { get; set; }

    public DateTime? StartTime { get; set; }

    public DateTime? EndTime { get; set; }

    /// <summary>The business date the entry counts for.</summary>
    public DateTime DateTime { get; set; }

    public bool IsBreak { get; set; }

    public string? Comment { get; set; }

    /// <summary>
    /// A closed entry of the same kind (break or work) starting at the same time: one a new punch for that
    /// period replaces.
    /// </summary>
    public bool Match(PunchRequest other) => IsBreak == other.IsBreak && StartTime == other.StartTime && EndTime is not null;

    /// <summary>
    /// The entry a punch acts on: ending the shift or a break acts on the open entry of that kind; starting
    /// one acts on an entry of that kind starting at the punch's time.
    /// </summary>
    public bool Match(PunchRequest punch, PunchAction action) => action switch
    {
        PunchAction.Out => !IsBreak && EndTime is null,
        PunchAction.EndBreak => IsBreak && EndTime is null,
        _ => IsBreak == (action == PunchAction.Break) && StartTime == punch.StartTime,
    };
}
