namespace DorvoZa.Identity;

public static partial class Logger
{
    public static Task LogAsync(Exception exception) =>
        Console.Error.WriteLineAsync($"[ERROR] {exception}");
}
