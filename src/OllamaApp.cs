using System.Diagnostics;

/// <summary>
/// The app's single instance, as the bridge classes reach it (OllamaApp.Singleton.Logger).
/// </summary>
public class OllamaApp
{
    public static OllamaApp Singleton { get; } = new();

    public void Logger(string message) => Trace.WriteLine(message);
}
