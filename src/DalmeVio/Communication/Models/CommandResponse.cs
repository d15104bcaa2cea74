namespace DalmeVio.Communication.Models;

/// <summary>
/// What a command run through the bridge answered.
/// </summary>
public class CommandResponse(string command, string response)
{
    public string PrintableCommandResponse() => $"{command}: {response}";
}
