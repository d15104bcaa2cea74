using System.Net.Http.Json;
using Microsoft.Extensions.Logging;

namespace DorvoZa.Identity.Protocol;

/// <summary>Posts the broker's state changes to every child's callback; a child that fails is logged.</summary>
public static class IpcBroadcaster
{
    public static void LoggedIn(HttpClient http, IReadOnlyList<ChildEndpoint> children, Guid instanceId, string signedIdToken, long exp, ILogger logger)
        => Send(http, children, IpcKind.LoggedIn, instanceId, new { idToken = signedIdToken, exp }, logger);

    public static void LoggedOut(HttpClient http, IReadOnlyList<ChildEndpoint> children, Guid instanceId, ILogger logger)
        => Send(http, children, IpcKind.LoggedOut, instanceId, null, logger);

    public static void Exit(HttpClient http, IReadOnlyList<ChildEndpoint> children, Guid instanceId, ILogger logger)
        => Send(http, children, IpcKind.Exit, instanceId, null, logger);

    private static void Send(HttpClient http, IReadOnlyList<ChildEndpoint> children, IpcKind kind, Guid instanceId, object? payload, ILogger logger)
    {
        var message = new IpcMessage { t = kind.ToMessageType(), id = instanceId.ToString(), p = payload };
        foreach (var child in children)
        {
            _ = Task.Run(async () =>
            {
                try { (await http.PostAsJsonAsync(child.CallbackUrl, message)).EnsureSuccessStatusCode(); }
                catch (Exception e) { logger.LogWarning(e, "Broadcast {Kind} to child {Pid} failed", message.t, child.ProcessId); }
            });
        }
    }
}
