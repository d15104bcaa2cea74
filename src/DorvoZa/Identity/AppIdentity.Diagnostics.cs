using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;

namespace DorvoZa.Identity;

/// <summary>
/// The version and platform facts that the sign-in diagnostics bundle reports
/// (<see cref="DiagnosticsLogger.CollectFailureBundle"/>).
/// </summary>
public static partial class AppIdentity
{
    private static readonly Assembly Assembly = typeof(AppIdentity).Assembly;

    /// <summary>Assembly version, e.g. 1.0.0.0.</summary>
    public static string Version => Assembly.GetName().Version?.ToString() ?? "0.0.0.0";

    /// <summary>Informational version when the build stamps one, else the file version.</summary>
    public static string BuildLabel =>
        Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion
        ?? Assembly.GetCustomAttribute<AssemblyFileVersionAttribute>()?.Version
        ?? "(unknown)";

    /// <summary>File version of the running executable.</summary>
    public static string ExecutableFileVersion =>
        Environment.ProcessPath is { } path && File.Exists(path)
            ? FileVersionInfo.GetVersionInfo(path).FileVersion ?? "(none)"
            : "(unknown)";

    public static string OperatingSystemDescription => RuntimeInformation.OSDescription;

    public static string RuntimeDescription => RuntimeInformation.FrameworkDescription;
}
