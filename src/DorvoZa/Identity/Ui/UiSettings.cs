/*
 * Exposes process-wide settings read from environment variables, each with a fallback, plus a
 * static LocaleChanged event; instances hold no state, so Load just returns a new one. Program
 * sets the captured-arguments and locale variables before calling Load.
 */
using System.Text.Json;

namespace DorvoZa.Identity.Ui;

public class UiSettings
{
    /// <summary>
    /// ExpandEnvironmentVariables replaces %ProgramData% and any other %NAME% reference in the
    /// value or default.
    /// </summary>
    public static string GetOutDir() => Environment.ExpandEnvironmentVariables(Environment.GetEnvironmentVariable("DORVOZA_IDENTITY_OUT_DIR") ?? "%ProgramData%\\DorvoZa\\Identity");

    public static string GetCapturedArgs() => Environment.GetEnvironmentVariable("DORVOZA_IDENTITY_ORIGINAL_ARGS") ?? string.Empty;
    public static string GetOSArch() => Environment.GetEnvironmentVariable("DORVOZA_IDENTITY_OS_ARCH") ?? "win-x64";
    public static string GetAppCast() => Environment.GetEnvironmentVariable("DORVOZA_IDENTITY_OS_APP_CAST") ?? "https://example.invalid/";
    /// <summary>
    /// A missing or non-numeric value yields 0.
    /// </summary>
    public static long GetAutoUpdateOrganized() => long.TryParse(Environment.GetEnvironmentVariable("DORVOZA_IDENTITY_OS_AUTO_UPDATE_ORGANIZED") ?? "0", out var value) ? value : 0;
    public const string LocaleEnv = "DORVOZA_IDENTITY_LOCALE";
    public static event Action? LocaleChanged;

    /// <summary>
    /// With no subscribers nothing happens; static subscribers stay attached for the process
    /// lifetime.
    /// </summary>
    public static void NotifyLocaleChanged() => LocaleChanged?.Invoke();
    public static UiSettings Load()
    {
        return new UiSettings();
    }
}
