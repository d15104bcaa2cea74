namespace DorvoZa.Identity.Os;

/// <summary>Where this broker answers its children: the plain HTTP port the host listens on.</summary>
public static class IpcEndpoints
{
    public const int CallbackPort = 8081;

    public static int CurrentCallbackPort() => CallbackPort;

    public static string GetBaseUrl() => $"http://127.0.0.1:{CurrentCallbackPort()}";
}
