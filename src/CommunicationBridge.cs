using System;
using System.Collections.Generic;
using DalmeVio.Communication;
using DalmeVio.Communication.ICommunicationBridge;
using DalmeVio.Communication.Models;

/// <summary>
/// The app's command bridge: tools register their shell commands here, and the answers wait on the
/// bridge for ResponseEndpoint.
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
