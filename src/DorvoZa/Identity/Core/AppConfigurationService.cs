using System.Reflection;
using System.Text.Json;

namespace DorvoZa.Identity.Core;

/// <summary>
/// Looks apps up by name in _apps.json (the { "apps": [ … ] } file AppNameResolver reads), searched in the
/// same apps folders.
/// </summary>
public sealed class AppConfigurationService
{
    public static AppConfigurationService Instance { get; } = new();

    public AppInfo? GetAppInfo(string name)
    {
        foreach (var baseDir in new[]
                 {
                     Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? "", "apps"),
                     Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "apps"),
                     Path.Combine(Directory.GetCurrentDirectory(), "apps")
                 })
        {
            var file = Path.Combine(baseDir, "_apps.json");
            if (!File.Exists(file))
                file = Path.Combine(Path.GetDirectoryName(baseDir) ?? baseDir, "_apps.json");
            if (!Directory.Exists(baseDir) || !File.Exists(file))
                continue;

            var config = JsonSerializer.Deserialize<AppsFile>(File.ReadAllText(file),
                new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
            return config?.Apps?.FirstOrDefault(a => a?.Name == name);
        }

        return null;
    }

    private sealed class AppsFile
    {
        public AppInfo?[]? Apps { get; set; }
    }
}
