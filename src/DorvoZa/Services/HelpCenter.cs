/*
 * Gives the display version by passing ViewerVersionInfo.PublicVersion and the fallback "4.0.0" to
 * SemanticVersion.NormalizeForDisplay on each access.
 */
namespace DorvoZa.Services;

public static class HelpCenter
{
    public static string VersionOrFallback =>
        SemanticVersion.NormalizeForDisplay(ViewerVersionInfo.PublicVersion, "4.0.0");
}
