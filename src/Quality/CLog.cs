namespace Quality;

/// <summary>
/// Console log of the identity tools.
/// </summary>
public static class CLog
{
    public static void WriteLine(string message) => Console.Error.WriteLine(message);
}
