using DorvoZa.Identity.Models;

namespace DorvoZa.Identity.Services;

/// <summary>
/// Holds the loaded configuration (from ConfigurationService.LoadConfigurationAsync) and writes it back.
/// </summary>
public class SettingsService(AppConfiguration config)
{
    public AppConfiguration Config { get; } = config;

    public void SaveConfig() => ConfigurationService.SaveConfigurationAsync(Config).GetAwaiter().GetResult();
}
