using System.Reflection;
using System.Text.Json;
using Microsoft.Extensions.Logging;

namespace DorvoZa.Identity.Core;

/// <summary>
/// Resolves the active application name for MCP endpoints based on the
/// per-app "Name" property in _apps.json.
/// </summary>
public static class AppNameResolver
{
    /// <summary>
    /// Resolves the active application name from the AppName environment
    /// variable or the _apps.json configuration. Returns "unknown" if
    /// no name can be determined.
    /// </summary>
    public static string Resolve()
    {
        // The AppName environment variable overrides _apps.json entirely, even when no config file
        // exists.
        var env = Environment.GetEnvironmentVariable("AppName");
        if (!string.IsNullOrEmpty(env))
            return env;

        try
        {
            // Directories are searched in this order; the first one holding a readable _apps.json
            // with at least one app decides the name.
            var baseDirs = new[]
            {
                Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? "", "apps"),
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "apps"),
                Path.Combine(Directory.GetCurrentDirectory(), "apps")
            };

            foreach (var baseDir in baseDirs)
            {
                if (!Directory.Exists(baseDir))
                    continue;

                var testAppsJson = Path.Combine(baseDir, "_apps.json");
                if (!File.Exists(testAppsJson))
                {
                    // Falls back to the parent of the apps directory, so both apps/_apps.json and
                    // a sibling _apps.json are found.
                    testAppsJson = Path.Combine(Path.GetDirectoryName(baseDir) ?? baseDir, "_apps.json");
                    if (!File.Exists(testAppsJson))
                        continue;
                }

                var config = JsonSerializer.Deserialize<AppsConfig>(
                    File.ReadAllText(testAppsJson),
                    new JsonSerializerOptions { PropertyNameCaseInsensitive = true }
                );

                if (config?.Apps?.Length > 0)
                {
                    // Only the first app is used; a null Name there still yields "unknown".
                    var fallback = config.Apps[0]?.Name;
                    return fallback ?? "unknown";
                }
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Failed to resolve app name: {ex.Message}");
        }

        return "unknown";
    }

    /// <summary>
    /// Resolves the full AppInfo from _apps.json by matching the
    /// resolved application name against per-app "Name" properties.
    /// </summary>
    public static AppInfo? ResolveApp()
    {
        var name = Resolve();
        // "unknown" is the failure sentinel, so an app literally named "unknown" is never
        // resolved.
        if (name == "unknown" || string.IsNullOrEmpty(name))
            return null;

        return AppConfigurationService.Instance.GetAppInfo(name);
    }

    private class AppsConfig
    {
        public AppInfo[]? Apps { get; set; }
    }
}
