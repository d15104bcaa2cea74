namespace DorvoZa.Contracts.Tuner.Queue;

/// <summary>A queue (the state tuners check in with) and how many tuners are checked in to it.</summary>
public record QueueModel(string Name, int CheckIns);

public record TunerQueueModel(List<QueueModel> Queues);

public class QueueCheckInRequest
{
    public int SchemaVersion { get; set; }
    public string TunerId { get; set; } = "";
    public string State { get; set; } = "";
}
