namespace DorvoZa.Identity;

public static partial class Logger
{
    public static void Info(string message) => Console.WriteLine($"[INFO] {message}");

    public static void Warning(string message) => Console.WriteLine($"[WARN] {message}");

    public static void Error(string message) => Console.Error.WriteLine($"[ERROR] {message}");
}
