// Stand-in for the SimHub host side of the DorvoZa add-on: the add-on's plugin object
// (AdminModePlugin.Instance with its settings), which SimHub creates, and SimHub's common-settings
// storage (SaveCommonSettings), which writes PluginsData/Common/<name>.json beside the program.
using System.Text.Json;

namespace DorvoZa;

public class AdminModePlugin
{
    public static AdminModePlugin Instance { get; } = new();

    public PluginSettings Settings { get; set; } = new();

    public void SaveCommonSettings<T>(string settingsName, T settings)
    {
        var folder = Path.Combine(AppContext.BaseDirectory, "PluginsData", "Common");
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, settingsName + ".json"), JsonSerializer.Serialize(settings));
    }

    public class PluginSettings
    {
        public string? AccessToken { get; set; }
        public string? RefreshToken { get; set; }
        public string? IdentityToken { get; set; }
        public int Hash { get; set; }
        public string? UserName { get; set; }
        public string? UserTeam { get; set; }
    }
}
