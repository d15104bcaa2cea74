/*
 * A mutable record of one running instance: id, callback base URL and port, process id, a
 * timestamp and whether it holds the instance lock. Current fills every field from IpcEndpoints,
 * Environment and LockProbe when called, so StartedUtc is the call time.
 */
using DorvoZa.Identity.Os;

namespace DorvoZa.Identity.Protocol;

public sealed class IdentityRegistration
{
    public Guid InstanceId { get; set; }
    public string BaseUrl { get; set; } = "";
    public int Port { get; set; }
    public int ProcessId { get; set; }
    public DateTimeOffset StartedUtc { get; set; }
    public bool IsPrimary { get; set; }

    public static IdentityRegistration Current(Guid instanceId) => new()
    {
        InstanceId = instanceId,
        BaseUrl = IpcEndpoints.GetBaseUrl(),
        Port = IpcEndpoints.CurrentCallbackPort(),
        ProcessId = Environment.ProcessId,
        StartedUtc = DateTimeOffset.UtcNow,
        IsPrimary = LockProbe.IsOwned(instanceId)
    };
}
