using System.Text.Json;
using DorvoZa.Identity.Services;

namespace DorvoZa.Identity.Models;

/// <summary>
/// The logbook client's saved sign-in, in preferences.json next to config.json.
/// </summary>
public class UserPreferences
{
    private static string FilePath => Path.Combine(ConfigurationService.AppDirectory, "preferences.json");

    public string? AccessToken { get; set; }

    /// <summary>When AccessToken expires (UTC).</summary>
    public DateTime ExpAT { get; set; }

    public string? RefreshToken { get; set; }

    /// <summary>The saved preferences, or empty ones when there is no readable file.</summary>
    public static UserPreferences Load()
    {
        try
        {
            return File.Exists(FilePath)
                ? JsonSerializer.Deserialize<UserPreferences>(File.ReadAllText(FilePath)) ?? new UserPreferences()
                : new UserPreferences();
        }
        catch (JsonException)
        {
            return new UserPreferences();
        }
    }

    public void Save()
    {
        Directory.CreateDirectory(ConfigurationService.AppDirectory);
        File.WriteAllText(FilePath, JsonSerializer.Serialize(this));
    }
}
