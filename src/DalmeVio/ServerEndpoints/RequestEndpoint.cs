/*
 * Pushes command responses onto the writable bridge's command collection, either one at a time or
 * as a batch. Both methods finish synchronously and return an already completed task.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DalmeVio.Communication;
using DalmeVio.Communication.ICommunicationBridge;
using DalmeVio.Communication.Models;

namespace DalmeVio.ServerEndpoints;

public class RequestEndpoint
{
    public CancellationToken CancellationToken { get; set; } = CancellationToken.None;

    public IWriteCommunicationBridge Bridge { get; }

    public RequestEndpoint(IWriteCommunicationBridge bridge)
    {
        Bridge = bridge;
    }

    public Task SendAsync(CommandResponse message)
    {
        // Cancellation is checked before pushing, so a cancelled token leaves the collection
        // untouched and throws OperationCanceledException.
        CancellationToken.ThrowIfCancellationRequested();

        Bridge.RetrieveCommands().Push(message);

        return Task.CompletedTask;
    }

    public Task SendAllAsync(List<CommandResponse> messages)
    {
        CancellationToken.ThrowIfCancellationRequested();

        Bridge.RetrieveCommands().PushAll(messages);

        return Task.CompletedTask;
    }
}
