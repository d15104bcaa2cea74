using System.Text.Json;
using System.Text.Json.Nodes;
using DorvoZa.Core;

namespace DorvoZa.Config;

/// <summary>
///     Loads application configuration from the plugin's <c>config.json</c>.
///     <para>
///         On first load, <c>config.json</c> is created from the first existing template
///         (<c>config.default.json</c> or <c>config.example.json</c>), and <c>userHomeRoot</c>
///         is set to the current Windows user profile (<see cref="Environment.SpecialFolder.UserProfile"/>).
///         Missing keys are filled from the first template present; existing keys are not overwritten.
///     </para>
///     <para>
///         Template / default file names (Git / BBLink): <c>config.default.json</c> → <c>config.example.json</c>.
///     </para>
///     <para>
///         Token paths are under …/Atlassian/VSCodePluginKit/ (shared with the VS Code plugin kit).
///         Jira / Confluence OAuth — set <c>JiraClientId</c> from the CLI (not a file path).
///     </para>
///     <para>
///         After each successful <c>ToolPackage.json</c> save, BBLink also updates
///         <c>PluginManager\Cache\&lt;git-user@hash&gt;.Dorvoza\&lt;plugin&gt;\config.json</c> when that
///         folder already exists (same top-level keys as the web UI: default/example plus disk file).
///     </para>
///     <para>
///         <b>JiraClientId</b> is never a file path. Supply OAuth settings only through the JSON plugin contract
///         (no ambient process config files).
///     </para>
/// </summary>
public static partial class AppConfig
{
    private const string PlaceholderSecret =
        AppConfigKeys.CredentialStoreSecretPlaceholder;

    /// <inheritdoc cref="AppConfigKeys.CredentialStoreSecretPlaceholder" />
    public static string CredentialStoreSecretPlaceholder => AppConfigKeys.CredentialStoreSecretPlaceholder;

    /// <summary>
    ///     Default configuration with placeholders; written to <c>config.json</c> on first load if missing.
    /// </summary>
    public static JsonObject GetDefaultConfig()
    {
        return TemplateLoader.DefaultConfigJsonObject();
    }

    /// <summary>
    ///     Resolves absolute path to the unified plugin configuration file.
    /// </summary>
    public static string GetConfigPath()
    {
        // An environment variable path, when set and not blank, replaces the plugin-folder
        // config.json; relative values resolve against the current directory.
        var byo = Environment.GetEnvironmentVariable("DORVOZA_CONFIG_JSON_PATH");
        return !string.IsNullOrWhiteSpace(byo)
            ? Path.GetFullPath(byo)
            : Path.Combine(AppConfig.GetPluginDir(), "config.json");
    }

    /// <summary>
    ///     Loads and caches the JSON configuration, applying template defaults.
    /// </summary>
    /// <returns>The loaded configuration.</returns>
    public static JsonObject EnsureConfigLoaded()
    {
        // The cache short-circuits all disk work; after any write, callers must clear it through
        // InvalidateCache to see changes.
        if (AppConfig.Cache is not null)
        {
            return AppConfig.Cache;
        }

        var pluginDir = AppConfig.GetPluginDir();
        var path = AppConfig.GetConfigPath();
        var defaults = TemplateLoader.DefaultConfigJsonObject();
                    // Environment overrides are applied to the template defaults before they are
                    // merged into the file.
                    KeyCollectionEncoding.ApplyFromEnvironment(defaults);
        var perm = TemplateLoader.PermissionPolicyJsonObject();

        lock (AppConfig.FileLock)
        {
            // First run: the template text on disk is written as is, or the serialized defaults
            // when no template file exists; unparsable or non-object JSON ends up as an empty
            // object.
            if (!File.Exists(path))
            {
                var root = JsonNode.Parse(
                    TemplateLoader.ResolveTemplateText("config", pluginDir) ?? defaults.ToJsonString()
                )?.AsObject() ?? new JsonObject();
                // userHomeRoot is always rewritten from the current profile, on first run and on
                // every later load, so a copied config never keeps another user's home.
                root["userHomeRoot"] =
                    Environment.GetFolderPath(
                        Environment.SpecialFolder.UserProfile,
                        Environment.SpecialFolderOption.DoNotVerify);
                EnsureStandardArrays(root);
                AppConfig.WriteConfigUnlocked(path, root);
                AppConfig.Cache = root;
                return root;
            }

            var text = File.ReadAllText(path);
            var doc = JsonNode.Parse(text)?.AsObject() ?? new JsonObject();

            // Template keys are only added, never overwritten, so user edits survive each load;
            // values are deep-cloned because a JsonNode cannot have two parents.
            foreach (var kv in defaults)
            {
                if (doc.ContainsKey(kv.Key))
                {
                    continue;
                }

                doc[kv.Key] = kv.Value?.DeepClone();
            }

            EnsureStandardArrays(doc);
            MigrateTokenPathsAndJiraScope(doc, defaults);
            TryMigratePolicyIntoPermissionPolicyJson(doc, perm);
            doc["userHomeRoot"] =
                Environment.GetFolderPath(
                    Environment.SpecialFolder.UserProfile,
                    Environment.SpecialFolderOption.DoNotVerify);
            KeyCollectionEncoding.ApplyFromEnvironment(defaults: defaults);
            // Every uncached load rewrites the file, including when nothing changed.
            AppConfig.WriteConfigUnlocked(path, doc);
            AppConfig.Cache = doc;
            return doc;
        }
    }

    /// <summary>
    ///     Reloads from disk or template bootstrap.
    /// </summary>
    public static JsonObject Load()
    {
        // Despite its summary, this returns the cached object when one exists and reads disk only
        // after invalidation.
        return AppConfig.Cache ?? AppConfig.EnsureConfigLoaded();
    }

    /// <summary>
    ///     Reload from disk after a file write (AppMain host loop).
    /// </summary>
    public static void InvalidateCache()
    {
        // The cache is cleared outside the credential lock; only the secret fields share that
        // lock.
        AppConfig.Cache = null;

        // Drop any credential-store secret that was loaded from an earlier
        // config so a fresh disk read picks up the latest `plugin_r_key`.
        lock (AppConfig.CredentialStoreLock)
        {
            AppConfig.CredentialStoreSecretValue = null;
            AppConfig.CredentialStoreSecretFetched = false;
        }
    }

    /// <summary>
    ///     Adds, replaces or fully removes a top-level field. Pass <c>null</c> as the value to
    ///     delete the field; an empty string is written as-is and <see cref="CredentialStoreSecretValue"/>
    ///     will treat it as "not yet returned by the host".
    /// </summary>
    public static void MutateField(string key, string? value)
    {
        if (string.IsNullOrWhiteSpace(key))
        {
            throw new ArgumentException("key must be a non-empty identifier", nameof(key));
        }

        var path = AppConfig.GetConfigPath();
        // Read, modify and write all happen under FileLock so concurrent mutations cannot
        // overwrite each other's changes.
        lock (AppConfig.FileLock)
        {
            var doc = AppConfig.ReadConfigUnlocked(path);
            // A null value removes the key; an empty string is stored as a real value.
            if (value is null)
            {
                _ = doc.Remove(key);
            }
            else
            {
                doc[key] = value;
            }

            AppConfig.WriteConfigUnlocked(path, doc);
        }

        // Invalidation runs after the lock is released, so the next Load rereads the updated file.
        AppConfig.InvalidateCache();
    }

    /// <summary>
    ///     Atomically appends <paramref name="value"/> to the bracketed array stored at
    ///     <paramref name="key"/>. Creates the array if missing.
    ///     Hot-path counterpart of <see cref="MutateField(string, string?)"/> for the deduplicated
    ///     <c>ignore_*_path</c> lists; under heavy parallel <c>Add-Path</c> fan-out the
    ///     <see cref="AppConfig.FileLock"/> prevents silent drops.
    /// </summary>
    public static void AppendToArrayField(string key, string value)
    {
        if (string.IsNullOrWhiteSpace(key))
        {
            throw new ArgumentException("key must be a non-empty identifier", nameof(key));
        }

        var path = AppConfig.GetConfigPath();
        lock (AppConfig.FileLock)
        {
            var doc = AppConfig.ReadConfigUnlocked(path);
            var current = doc[key]?.AsArray() ?? [];
            // Null array elements become empty strings, so they take part in the duplicate check
            // as "".
            var entries = current.Select(static node => node?.ToString() ?? string.Empty).ToList();
            // Duplicates are checked case-insensitively; appending "SRC/" when "src/" exists
            // changes nothing and leaves the file and cache untouched.
            if (entries.Contains(value, StringComparer.OrdinalIgnoreCase))
            {
                return;
            }

            doc[key] = KeyCollectionEncoding.WriteStringArray([.. entries, value]);
            AppConfig.WriteConfigUnlocked(path, doc);
        }

        AppConfig.InvalidateCache();
    }

    /// <summary>
    ///     Removes every entry equal to <paramref name="value"/> (case-insensitive) from the
    ///     bracketed array stored at <paramref name="key"/>. No-op when the key is missing.
    /// </summary>
    public static void RemoveFromArrayField(string key, string value)
    {
        if (string.IsNullOrWhiteSpace(key))
        {
            throw new ArgumentException("key must be a non-empty identifier", nameof(key));
        }

        var path = AppConfig.GetConfigPath();
        lock (AppConfig.FileLock)
        {
            var doc = AppConfig.ReadConfigUnlocked(path);
            var current = doc[key]?.AsArray() ?? [];
            var entries = current.Select(static node => node?.ToString() ?? string.Empty).ToList();
            var before = entries.Count;
            _ = entries.RemoveAll(entry =>
                string.Equals(entry, value, StringComparison.OrdinalIgnoreCase));
            // When nothing matched, the file is not rewritten and the cache is kept.
            if (entries.Count == before)
            {
                return;
            }

            doc[key] = KeyCollectionEncoding.WriteStringArray(entries);
            AppConfig.WriteConfigUnlocked(path, doc);
        }

        AppConfig.InvalidateCache();
    }

    /// <summary>
    ///     Atomic load → patch → persist while holding <see cref="FileLock"/>.
    /// </summary>
    public static void PatchConfig(Action<JsonObject> patch)
    {
        var path = AppConfig.GetConfigPath();
        lock (AppConfig.FileLock)
        {
            var doc = AppConfig.ReadConfigUnlocked(path);
            // The patch runs while FileLock is held; a patch that reenters a locking AppConfig
            // method on the same thread is allowed, because Monitor locks are reentrant, yet the
            // outer write then overwrites the inner one.
            patch(doc);
            AppConfig.WriteConfigUnlocked(path, doc);
        }

        AppConfig.InvalidateCache();
    }

    /// <summary>
    ///     Persists config.json in the plugin root folder (BBLink <c>ToolPackage.json</c> tool path).
    ///     This is the source of truth for CLI dotnet tools; <see cref="TryMirrorConfigToVsCodeKit"/>
    ///     updates the installed mirror under <c>PluginManager\\Cache\\&lt;id&gt;.Dorvoza\\&lt;plugin&gt;\\config.json</c> when present.
    /// </summary>
    public static void WriteConfig(JsonObject value)
    {
        lock (AppConfig.FileLock)
        {
            AppConfig.WriteConfigUnlocked(AppConfig.GetConfigPath(), value);
        }
    }

    /// <summary>
    ///     Reads a configuration property.
    /// </summary>
    /// <param name="key">JSON property name.</param>
    /// <returns>The property value, or <c>null</c> if missing or empty string.</returns>
    public static string? GetConfigValue(string key)
    {
        // Path overrides take priority over the file, and an empty override is reported as
        // missing.
        if (AppConfig.HasPathOverride(key))
        {
            var overridden = AppConfig.GetPathOverride(key);
            return string.IsNullOrEmpty(overridden) ? null : overridden;
        }

        var doc = AppConfig.EnsureConfigLoaded();
        var stored = doc[key]?.ToString();

        // Empty strings and the legacy Confluence placeholder both read as null, so callers never
        // see that placeholder as a real value.
        return !string.IsNullOrEmpty(stored) && !string.Equals(
            stored,
            TemplateLoader.LegacyConfluenceControlPlaceholder,
            StringComparison.Ordinal
        ) ? stored : null;
    }

    /// <summary>
    ///     Sets a configuration property and persists to disk.
    /// </summary>
    /// <param name="key">JSON property name.</param>
    /// <param name="value">New value; empty string clears credential placeholders.</param>
    public static void SetConfigValue(string key, string value)
    {
        if (AppConfig.HasPathOverride(key))
        {
            AppConfig.SetPathOverride(key, value);
            return;
        }

        // Like MutateField, this read-modify-write takes FileLock.
        var path = AppConfig.GetConfigPath();
        lock (AppConfig.FileLock)
        {
            var doc = AppConfig.ReadConfigUnlocked(path);
            doc[key] = value;

            AppConfig.WriteConfigUnlocked(path, doc);
        }

        AppConfig.InvalidateCache();
    }

    /// <summary>
    ///     Refreshes the local default mirror (<c>config.default.json</c>) from BBLink templates.
    ///     Use this for a predictable source-of-truth defaults file while iterating locally.
    ///     It intentionally preserves the committed <c>config.example.json</c> template plus
    ///     runtime-only folders (<c>tokens/</c>, <c>artifacts/</c>).
    /// </summary>
    public static void WriteDefaultConfig()
    {
        lock (AppConfig.FileLock)
        {
            var path = AppConfig.GetConfigPath();
            var doc = AppConfig.ReadConfigUnlocked(path);
            var defaults = TemplateLoader.DefaultConfigJsonObject();
            // Only missing keys are filled from the template; the result goes to the default
            // template file, not to config.json.
            foreach (var kv in defaults)
            {
                if (doc.ContainsKey(kv.Key))
                {
                    continue;
                }

                doc[kv.Key] = kv.Value?.DeepClone();
            }

            // The cache is not invalidated, because config.json itself is not modified.
            AppConfig.WriteConfigUnlocked(Path.Combine(AppConfig.GetPluginDir(), TemplateLoader.ConfigDefaultFile), doc);
        }
    }

    /// <summary>
    ///     Short pretty JSON for CLI <c>cf</c> (credential clear) — three fixed fields only.
    /// </summary>
    public static string CredentialFieldsCompactJson()
    {
        var cfg = AppConfig.Load();
        // Both secret fields are always emitted empty, so this output never carries a stored
        // secret.
        var root = new JsonObject
        {
            ["atlassian_client_id"] = cfg[AppConfigKeys.MagicJiraClientIdJsonParam]?.ToString() ?? string.Empty,
            ["plugin_r_key"] = string.Empty,
            ["atlassian_r_key"] = string.Empty
        };
        return KeyCollectionEncoding.NewCompactPrettyOptions()
            .Pipe(o => JsonSerializer.Serialize(root, o));
    }
}
