using Serilog;

namespace DorvoZa.Auth;

/// <summary>
/// The desktop app's logger as the token storage reaches it (App._logger). Declared here because
/// inside DorvoZa.Auth the name App would otherwise find the namespace DorvoZa.App.
/// </summary>
internal static class App
{
    public static Serilog.ILogger _logger => Log.Logger;
}
