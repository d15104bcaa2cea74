using System;
using System.Collections.Generic;
using System.Linq;
using DalmeVio.Communication;
using DalmeVio.Communication.ICommunicationBridge;
using DalmeVio.Communication.Models;

/// <summary>
/// The app's command bridge: tools register their shell commands here, a run of a command answers
/// through OnCommandAwaitResult, and the answers wait on the bridge for ResponseEndpoint.
/// </summary>
public class CommunicationBridge : IWriteCommunicationBridge, IReadCommunicationBridge
{
    public const string PERMISSION_GRANTED = "PERMISSION_GRANTED";

    private static readonly CommunicationBridge Instance = new();
    private readonly Dictionary<string, ShellCommand> _commands = new();
    private readonly CommandStack _responses = new();

    public static CommunicationBridge GetInstance() => Instance;

    public void RegisterCommand(ShellCommand command) => _commands[command.Key] = command;

    public CommandStack RetrieveCommands() => _responses;

    /// <summary>
    /// Runs a registered command with one value per expected argument, in their order. It proceeds
    /// only when every given value passes its argument's SuccessComparison.
    /// </summary>
    public string ExecuteCommand(string key, List<string> data)
    {
        var command = _commands[key];
        var proceed = command.ExpectedArgs.Take(data.Count)
            .Select((arg, i) => arg.SuccessComparison(new List<string> { data[i] }))
            .All(ok => ok);
        var answer = command.OnCommandAwaitResult(command, proceed, data);
        _responses.Push(new CommandResponse(key, answer));
        return answer;
    }
}

public class ShellCommand
{
    public string Key { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public List<CommandParams> ExpectedArgs { get; } = new();
    public string FailureMessage { get; set; } = string.Empty;
    public Func<ShellCommand, bool, List<string>, string> OnCommandAwaitResult { get; set; }
    public Func<ShellCommandContext, int> OnCommandInvoked { get; set; }
}

public class ShellCommandContext
{
    public List<string> CommandParams { get; set; } = new();
}

public class CommandParams
{
    public string Name { get; set; } = string.Empty;
    public string ExpectedValue { get; set; } = string.Empty;
    public string Role { get; set; } = string.Empty;
    public Func<List<string>, bool> SuccessComparison { get; set; }
    public string FailureMessage { get; set; } = string.Empty;
}
