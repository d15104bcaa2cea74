using System.Text.RegularExpressions;

namespace DorvoZa.Services;

public static class SemanticVersion
{
    private static readonly Regex Shape = new(@"^\d+\.\d+\.\d+(-[0-9A-Za-z.-]+)?(\+[0-9A-Za-z.-]+)?$");

    /// <summary>
    /// Drops a leading 'v' and surrounding spaces; anything that is then not major.minor.patch
    /// (with optional pre-release and build parts) gives the fallback.
    /// </summary>
    public static string NormalizeForDisplay(string? version, string fallback)
    {
        var text = (version ?? string.Empty).Trim().TrimStart('v', 'V');
        return Shape.IsMatch(text) ? text : fallback;
    }
}
