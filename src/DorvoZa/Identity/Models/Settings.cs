namespace DorvoZa.Identity.Models
{
    /// <summary>
    /// The user settings RSWGHelper reads (Settings.Default.AccessToken). Declared here because
    /// inside DorvoZa.Identity.Models the name Settings would otherwise find the namespace
    /// DorvoZa.Settings. The app sets the token after sign-in.
    /// </summary>
    public sealed class Settings
    {
        public static Settings Default { get; } = new();

        public string? AccessToken { get; set; }
    }
}
