namespace DorvoZa.Common
{
    /// <summary>
    /// The desktop app's own settings as GitHubService reads them (not the admin web's
    /// DorvoZa.Identity.Options.AppSettings).
    /// </summary>
    public class AppSettings
    {
        public static AppSettings Instance { get; } = new();

        public string? ProxyUrl { get; set; }
        public string? ProxyUsername { get; set; }
        public string? ProxyPassword { get; set; }
        public string? GitHubDuendeAuthority { get; set; }
        public bool IsVerifiedSteward { get; set; }

        /// <summary>The API that answers the signed-in user's profile (GitHubService.GetUserProfileAsync).</summary>
        public string ApiBaseUrl { get; } = "https://api.dorvoza.com";

        public static string ProBadgePath { get; set; } = Path.Combine(DorvoZa.Identity.AppPaths.ConfigDir, "pro.badge");
        public static string GoldBadgePath { get; set; } = Path.Combine(DorvoZa.Identity.AppPaths.ConfigDir, "gold.badge");
    }
}

namespace DorvoZa.Common.Models
{
}
