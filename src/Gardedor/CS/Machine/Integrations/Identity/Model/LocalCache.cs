using System.Text.Json;

namespace Gardedor.CS.Machine.Integrations.Identity.Model;

/// <summary>The signed-in machine's tokens, kept in a JSON file beside the program.</summary>
public class LocalCache
{
    private static readonly string FilePath = Path.Combine(AppContext.BaseDirectory, "identity.cache.json");

    public string AccessToken { get; set; } = "";
    public string RefreshToken { get; set; } = "";
    public string IdentityToken { get; set; } = "";
    public string UserID { get; set; } = "";
    public string UserName { get; set; } = "";

    /// <summary>The stored tokens, or null when none are stored.</summary>
    public static LocalCache? Load() =>
        File.Exists(FilePath) ? JsonSerializer.Deserialize<LocalCache>(File.ReadAllText(FilePath)) : null;

    public void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(this));
}
