namespace DorvoZa.Identity.Os;

public static class UacElevation
{
    /// <summary>True when the process runs elevated (Windows) or as root (elsewhere).</summary>
    public static bool IsAdmin() => Environment.IsPrivilegedProcess;
}
