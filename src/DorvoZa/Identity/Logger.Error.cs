namespace DorvoZa.Identity;

public static partial class Logger
{
    public static void Error(Exception exception, string message) =>
        Console.Error.WriteLine($"[ERROR] {message}: {exception}");
}
