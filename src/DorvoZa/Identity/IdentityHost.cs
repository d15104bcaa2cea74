namespace DorvoZa.Identity;

internal static partial class IdentityHost
{
    /// <summary>
    /// A long operation sends the parent a busy reply this often, so the parent's watchdog sees it alive.
    /// </summary>
    internal const int OperationWatchdogSeconds = 10;
}
