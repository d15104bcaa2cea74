/*
 * Reads the entry assembly's informational version, treating text before the first '+' as the
 * version and text after it as the commit. The parsed version is computed once and cached, while
 * the raw string and commit are reread on each access.
 */
using System.Reflection;

namespace DorvoZa.Identity;

public static class AppVersion
{
    /// <summary>
    /// Parsing runs on the first read of Value or Current, and a null result is cached too, so a
    /// failed parse is not retried.
    /// </summary>
    private static readonly Lazy<Version?> effectiveVersion = new(GetEffectiveVersion);

    public static Version? Value => effectiveVersion.Value;
    /// <summary>The effective version, or 0.0.0 when the build carries none.</summary>
    public static Version Current => Value ?? new Version(0, 0, 0);
    public static string? RawInformational
    {
        get
        {
            var informational = Assembly.GetEntryAssembly()?.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
            if (string.IsNullOrWhiteSpace(informational)) return null;
            return informational;
        }
    }
    public static string? GitSha
    {
        get
        {
            var informational = RawInformational;
            if (string.IsNullOrWhiteSpace(informational)) return null;
            var plusIndex = informational.IndexOf('+');
            // No '+' at all, or a '+' at the very end as in "1.2.3+", yields null rather than an
            // empty string.
            if (plusIndex < 0 || plusIndex + 1 >= informational.Length) return null;
            return informational[(plusIndex + 1)..];
        }
    }

    private static Version? GetEffectiveVersion()
    {
        var informational = RawInformational;
        if (string.IsNullOrWhiteSpace(informational)) return null;
        var plusIndex = informational.IndexOf('+');
        var versionText = plusIndex >= 0 ? informational[..plusIndex] : informational;
        if (!TryParseSemVer(versionText, out var version)) return null;
        return version;
    }

    private static bool TryParseSemVer(string s, out Version v)
    {
        v = null!;
        if (string.IsNullOrWhiteSpace(s)) return false;
        var parts = s.Split('.');
        if (parts.Length == 0) return false;
        var numbers = new int[3];
        for (var i = 0; i < 3; i++) { if (i < parts.Length) { if (!int.TryParse(parts[i], out var number)) return false; numbers[i] = number; } else { numbers[i] = 0; } }
        v = new Version(numbers[0], numbers[1], numbers[2]);
        return true;
    }
}
