namespace DorvoZa.Identity.TimeClock;

/// <summary>An employee's punch clock could not be read.</summary>
public class PunchClockGetException(int employeeId, string message)
    : Exception($"Could not get the punch clock of employee {employeeId}: {message}");

/// <summary>Pending punches could not be updated.</summary>
public class UpdatePunchesException(string? sourceId, string message)
    : Exception($"Could not update pending punches{(sourceId is null ? "" : $" from {sourceId}")}: {message}");

/// <summary>Pending punches could not be inserted.</summary>
public class InsertPunchesException(string message)
    : Exception($"Could not insert pending punches: {message}");
