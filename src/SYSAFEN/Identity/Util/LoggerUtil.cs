using Microsoft.Extensions.Logging;

namespace SYSAFEN.Identity.Util;

public static class LoggerUtil
{
    /// <summary>
    /// A console logger for the static utilities, which have no host to hand them one.
    /// </summary>
    public static ILogger Create()
    {
        return LoggerFactory.Create(b => b.AddConsole()).CreateLogger("SYSAFEN.Identity");
    }
}
