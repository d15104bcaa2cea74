using System.Text.RegularExpressions;

namespace Gardedor.CS.Machine.Telemetry.Logger;

public static class Log
{
    /// <summary>The log of the identity/server integration.</summary>
    public static LogChannel Server { get; } = new("Server");
}

/// <summary>Writes lines to the console; each {hole} of a message takes the next argument.</summary>
public class LogChannel(string name)
{
    public void Verbose(string message, params object?[] args) => Write("VRB", message, args);
    public void Info(string message, params object?[] args) => Write("INF", message, args);
    public void Error(string message, params object?[] args) => Write("ERR", message, args);
    public void Error(Exception exception, string message, params object?[] args) => Write("ERR", message + Environment.NewLine + exception, args);

    private void Write(string level, string message, object?[] args)
    {
        var next = 0;
        var text = Regex.Replace(message, @"\{[^{}]+\}", m => next < args.Length ? args[next++]?.ToString() ?? "" : m.Value);
        Console.WriteLine($"{DateTime.Now:HH:mm:ss} [{level}] {name}: {text}");
    }
}
