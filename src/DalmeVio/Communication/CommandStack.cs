using System.Collections;
using System.Collections.Generic;
using DalmeVio.Communication.Models;

namespace DalmeVio.Communication;

/// <summary>
/// The command responses a bridge holds: last pushed, first popped; Pop gives null when empty.
/// </summary>
public class CommandStack : IEnumerable<CommandResponse>
{
    private readonly Stack<CommandResponse> _items = new();

    public void Push(CommandResponse response) => _items.Push(response);

    public void PushAll(List<CommandResponse> responses)
    {
        foreach (var response in responses) _items.Push(response);
    }

    public CommandResponse? Pop() => _items.TryPop(out var response) ? response : null;

    public IEnumerator<CommandResponse> GetEnumerator() => _items.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
