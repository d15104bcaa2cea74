using System.Text.Json;
using System.Text.Json.Nodes;
using DorvoZa.Config;

namespace DorvoZa.Core;

/// <summary>
///     Loads embedded UTF-8 templates for <c>config</c>, <c>permission</c>, <c>policy</c>,
///     and <c>ToolPackage</c> — first existing path wins: physical files (walk upward for layered configs),
///     then a single file embedded in the AppMain assembly — the same relative
///     file names are tried for the embedded fallback. BBLink generates a <c>.default</c>
///     template from these files before building a package.
/// </summary>
public static class TemplateLoader
{
    /// <summary>Default configuration template file name.</summary>
    public const string ConfigDefaultTemplateFile = AppConfigKeys.PluginDir + "/config.default.json";

    /// <summary>Permission policy template file name.</summary>
    public const string PolicyDefaultTemplateFile =
        AppConfigKeys.PluginDir + "/pr_policy.default.json";

    /// <summary>Obsolete Confluence placeholder literal.</summary>
    public const string LegacyConfluenceControlPlaceholder = "__CONFLUENCE_COOKIE" + "_KEYFRAMES_UNSET__";

    /// <summary>
    ///     Permission/token manifest. BBLink seeds this by copying
    ///     <c>ToolPackage.default.json</c>, so the DLL need not embed it.
    /// </summary>
    public const string PermissionDefaultTemplateFile =
        AppConfigKeys.PluginDir + "/ToolPackage.default.json";

    /// <summary>
    ///     Default configuration template file name.
    ///     Kept for compatibility with callers that expect a default file, not a request file.
    /// </summary>
    public const string ConfigDefaultFile = ConfigDefaultTemplateFile;

    /// <summary>Favorite config template used only after default exists.</summary>
    public const string ConfigExampleTemplateFile = AppConfigKeys.PluginDir + "/config.example.json";

    /// <summary>
    ///     Preferred layout: both templates at the plugin root (BBLink).
    ///     Order: <c>config.default.json</c> (that literal name first), then <c>config.example.json</c>.
    /// </summary>
    private static readonly string[] ConfigDefaultFileNames =
    [
        AppConfigKeys.PluginDir + "/config.default.json",
        AppConfigKeys.PluginDir + "/config.example.json"
    ];

    /// <summary>
    ///     Preferred layout: one permission file; BBLink makes <c>.default</c> names.
    ///     Order: <c>pr_policy.default.json</c> (strict; no <c>tool_policy.json</c> fallback).
    /// </summary>
    private static readonly string[] PolicyDefaultFileNames =
        [AppConfigKeys.PluginDir + "/pr_policy.default.json"];

    /// <summary>
    ///     Full JSON for the permission document. Tries layered <c>pr_policy.default.json</c>, then
    ///     <c>config.default.json</c> legacy keys, then an embedded permission template.
    /// </summary>
    public static JsonObject PermissionPolicyJsonObject()
    {
        // Embedded runtime defaults form the base, and any template layer overrides them key by
        // key.
        var merged = new JsonObject();
        foreach (var (key, value) in EmbeddedRuntimeDefaults.Defaults)
        {
            merged.Add(key, value);
        }

        var fromPolicy = TemplateLoader.TryLoadMergedJsonObjectFromCandidateNames(
            TemplateLoader.PolicyDefaultFileNames
        );
        // A non-empty policy file takes priority, and config.default.json legacy keys are then
        // ignored entirely.
        if (fromPolicy is not null)
        {
            foreach (var kv in fromPolicy)
            {
                merged[kv.Key] = kv.Value?.DeepClone();
            }

            return merged;
        }

        var fromConfig = TemplateLoader.TryLoadMergedJsonObjectFromCandidateNames(
            TemplateLoader.ConfigDefaultFileNames
        );
        if (fromConfig is null)
        {
            return merged;
        }

        var combined = new JsonObject();
        // Only the listed permission keys are taken from the config template; other config keys
        // never leak into the policy.
        foreach (var key in TemplateLoader.PermissionPolicyKeys)
        {
            if (fromConfig[key] is not null)
            {
                combined[key] = fromConfig[key]!.DeepClone();
            }
        }

        if (combined.Count == 0)
        {
            return merged;
        }

        foreach (var kv in combined)
        {
            merged[kv.Key] = kv.Value?.DeepClone();
        }

        return merged;
    }

    /// <summary>
    ///     First-run <c>config.json</c> seed. Production BBLink package must include a neutral
    ///     <c>config.default.json</c> (or embedded fallback); it seeds another neutral template only when
    ///     local <c>config.json</c> is absent. Secrets are never stored in the JSON core.
    /// </summary>
    public static JsonObject DefaultConfigJsonObject()
    {
        // Candidates are tried in order, and the first one that yields a non-empty object wins; an
        // empty template file is skipped just like a missing one.
        foreach (var name in TemplateLoader.ConfigDefaultFileNames)
        {
            var slice = TemplateLoader.TryLoadEmbeddedJsonObject(name);
            if (slice.Count > 0)
            {
                return slice;
            }
        }

        return new JsonObject();
    }

    /// <summary>
    ///     First template object that exists, with that file’s bytes, for first-run write.
    /// </summary>
    public static string? ResolveTemplateText(string kind, string pluginDir)
    {
        // "permission" and "policy" resolve to the same file list, and any other kind throws.
        var pathList = kind switch
        {
            "permission" => TemplateLoader.PolicyDefaultFileNames,
            "policy" => TemplateLoader.PolicyDefaultFileNames,
            "config" => TemplateLoader.ConfigDefaultFileNames,
            _ => throw new ArgumentException($"Unknown template kind: {kind}")
        };
        foreach (var name in pathList)
        {
            // This looks only in pluginDir, with no upward walk or embedded fallback, unlike the
            // default-object loaders.
            var p = Path.Combine(pluginDir, name);
            if (File.Exists(p))
            {
                return File.ReadAllText(p);
            }
        }

        return null;
    }

    /// <summary>
    ///     Permission keys for legacy config seed. Human-oriented <c>*_path</c> lists are not included: the
    ///     runtime <c>AlwaysScanPathKeys</c> / <c>IsIgnoredPath</c> defaults stay in <see cref="StandardPaths"/>
    ///     and can be replaced by a policy file that names ignore (or other) path keys.
    /// </summary>
    private static readonly string[] PermissionPolicyKeys =
    [
        "minimum_api_level",
        "latest_api_level",
        "minimalApi_target_url",
        "latestApi_target_url",
        "ezLLM_target_url",
        "control_target",
        "implementation_target",
        "plan",
        "implement",
        "dependency_cap",
        "span_id",
        "action_types",
        "specialKeyPlaceholder",
        "sensitiveKeys",
        "allowedDirectories",
        "allowedCommands"
    ];

    /// <summary>
    ///     Loads a JSON object from the first existing relative path, with upward parent search from
    ///     <see cref="AppContext.BaseDirectory" /> when the first path is missing. If every on-disk path
    ///     misses, loads the same file name from the embedded template pak when present.
    /// </summary>
    private static JsonObject TryLoadEmbeddedJsonObject(string relativeFile)
    {
        var physicalPath = TemplateLoader.ResolveExistingFile(relativeFile);
        // A file that exists but is not a JSON object makes AsObject throw; a literal null
        // document gives an empty object.
        if (physicalPath is not null && File.Exists(physicalPath))
        {
            return JsonNode.Parse(File.ReadAllText(physicalPath))?.AsObject() ?? new JsonObject();
        }

        var embedded = EmbeddedTemplateEntry.Get(relativeFile);
        if (embedded is not null)
        {
            return JsonNode.Parse(embedded)?.AsObject() ?? new JsonObject();
        }

        return new JsonObject();
    }

    /// <summary>
    ///     Merges JSON objects in priority order: the first successful parse for each relative path
    ///     loads (physical walk or embedded) wins for <see cref="JsonObject"/> values; other names are ignored.
    /// </summary>
    /// <param name="orderedRelativePaths">Embedded default file names.</param>
    private static JsonObject? TryLoadMergedJsonObjectFromCandidateNames(
        string[] orderedRelativePaths
    )
    {
        foreach (var name in orderedRelativePaths)
        {
            var slice = TemplateLoader.TryLoadEmbeddedJsonObject(name);
            if (slice.Count > 0)
            {
                return slice;
            }
        }

        return null;
    }

    /// <summary>
    ///     First path that exists. When the relative path does not exist, walks parent directories
    ///     (nested walk grandparents, etc., depending on <c>.csproj</c> layout).
    /// </summary>
    private static string? ResolveExistingFile(string relativeFile)
    {
        var currentRoot = Path.GetFullPath(AppContext.BaseDirectory);
        while (true)
        {
            var p = Path.GetFullPath(Path.Combine(currentRoot, relativeFile));
            if (File.Exists(p))
            {
                return p;
            }

            // The walk climbs only while the current folder counts as a nested build root, and it
            // stops at the filesystem root, where ".." resolves to itself.
            if (AppConfig.IsNestedDotnetWalkPhysicalRoot(currentRoot))
            {
                var up = Path.GetFullPath(Path.Combine(currentRoot, ".."));
                if (string.Equals(up, currentRoot, StringComparison.OrdinalIgnoreCase))
                {
                    return null;
                }

                currentRoot = up;
                continue;
            }

            return null;
        }
    }
}
