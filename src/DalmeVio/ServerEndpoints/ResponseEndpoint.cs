/*
 * Reads the next command response from the readable bridge, logging every queued response first.
 * The work is synchronous, and the result is wrapped in a completed task.
 */
using System.Threading;
using System.Threading.Tasks;
using DalmeVio.Communication;
using DalmeVio.Communication.ICommunicationBridge;
using DalmeVio.Communication.Models;

namespace DalmeVio.ServerEndpoints;

public class ResponseEndpoint
{
    public CancellationToken CancellationToken { get; set; } = CancellationToken.None;

    public IReadCommunicationBridge Bridge { get; }

    public ResponseEndpoint(IReadCommunicationBridge bridge)
    {
        Bridge = bridge;
    }

    public Task<CommandResponse?> ReceiveAsync()
    {
        CancellationToken.ThrowIfCancellationRequested();
        var commands = Bridge.RetrieveCommands();
        // Logs each queued response without removing it, so the log shows the whole queue before
        // one item is taken.
        foreach (var command in commands)
        {
            OllamaApp.Singleton.Logger($"{command.PrintableCommandResponse()}");
        }
        // The collection is fetched again and a single entry is taken by Pop.
        return Task.FromResult(Bridge.RetrieveCommands().Pop());
    }
}
