using Microsoft.Extensions.Logging;

namespace DorvoZa.Data;

/// <summary>The forum client's log: lines at or above <see cref="LogLevel"/> go to the console.</summary>
public static class LogService
{
    public static LogLevel LogLevel { get; set; } = LogLevel.Information;

    public static void Information(string message) => Information(LogLevel, message);

    public static void Information(LogLevel level, string message)
    {
        if (level <= LogLevel.Information) Console.WriteLine($"[INF] {message}");
    }

    public static void Error(LogLevel level, string message)
    {
        if (level <= LogLevel.Error) Console.Error.WriteLine($"[ERR] {message}");
    }
}
