using System;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;
using DorvoZa.Identity.Models;

namespace DorvoZa.Identity.Services
{
    /// <summary>
    /// Service to load and save configuration from/to config.json file.
    /// </summary>
    public class ConfigurationService
    {
        /// <summary>
        /// Shared across calls so the serializer options are built once; only
        /// SaveConfigurationAsync uses them, so files are written indented.
        /// </summary>
        private static readonly JsonSerializerOptions jsonSerializerOptions = new JsonSerializerOptions
        {
            WriteIndented = true
        };

        /// <summary>
        /// Gets the application directory path.
        /// </summary>
        public static string AppDirectory
        {
            get
            {
                // Resolves to the per-user roaming folder, so each Windows user gets a separate
                // config.json.
                string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                return Path.Combine(appData, "DorvoZa", "Identity");
            }
        }

        /// <summary>
        /// Gets the configuration file path.
        /// </summary>
        private static string ConfigFilePath => Path.Combine(AppDirectory, "config.json");

        /// <summary>
        /// Loads configuration from disk.
        /// </summary>
        /// <returns>The loaded configuration or a new one if file doesn't exist.</returns>
        public static async Task<AppConfiguration> LoadConfigurationAsync()
        {
            // Any read or parse failure, including malformed JSON or a locked file, yields
            // defaults instead of throwing, so a corrupt file is never reported to the caller.
            try
            {
                if (!File.Exists(ConfigFilePath))
                {
                    return new AppConfiguration();
                }

                string json = await File.ReadAllTextAsync(ConfigFilePath);
                // A file holding just the JSON literal null deserializes to null, which the next
                // line turns into defaults.
                AppConfiguration? config = JsonSerializer.Deserialize<AppConfiguration>(json);
                return config ?? new AppConfiguration();
            }
            catch
            {
                // Return default configuration on error
                return new AppConfiguration();
            }
        }

        /// <summary>
        /// Saves configuration to disk.
        /// </summary>
        /// <param name="config">The configuration to save.</param>
        public static async Task SaveConfigurationAsync(AppConfiguration config)
        {
            try
            {
                // Ensure directory exists
                if (!Directory.Exists(AppDirectory))
                {
                    Directory.CreateDirectory(AppDirectory);
                }

                string json = JsonSerializer.Serialize(config, jsonSerializerOptions);
                await File.WriteAllTextAsync(ConfigFilePath, json);
            }
            catch (Exception ex)
            {
                // Wraps every failure, keeping the original as the inner exception, so callers
                // only need to catch InvalidOperationException.
                throw new InvalidOperationException($"Failed to save configuration: {ex.Message}", ex);
            }
        }
    }
}
