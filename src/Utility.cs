using System.Reflection;

/// <summary>
/// Small helpers of the client code (RefitApiClient's user agent).
/// </summary>
public static class Utility
{
    public static string CurrentVersion() =>
        typeof(Utility).Assembly.GetName().Version?.ToString() ?? "0.0.0.0";
}
