namespace DorvoZa.Identity;

public static partial class Logger
{
    /// <summary>The same log, for callers that write through an instance.</summary>
    public static InstanceLogger Instance { get; } = new();

    public sealed class InstanceLogger
    {
        public void Trace(string message) => Console.WriteLine($"[TRACE] {message}");

        public void Info(string message) => Logger.Info(message);

        public void Error(string message) => Logger.Error(message);
    }
}
