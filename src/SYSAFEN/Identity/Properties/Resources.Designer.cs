using System.Resources;

namespace SYSAFEN.Identity.Properties;

/// <summary>
/// Strongly typed access to Resources.resx (embedded as SYSAFEN.Identity.Properties.Resources.resources).
/// </summary>
internal static class Resources
{
    private static readonly ResourceManager ResourceManager =
        new("SYSAFEN.Identity.Properties.Resources", typeof(Resources).Assembly);

    internal static string Auth_RequestCodeReceived => ResourceManager.GetString(nameof(Auth_RequestCodeReceived))!;
}
