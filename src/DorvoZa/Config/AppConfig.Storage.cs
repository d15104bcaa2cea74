using System.Text.Json;
using System.Text.Json.Nodes;
using DorvoZa.Core;

namespace DorvoZa.Config;

/// <summary>
///     The state, locks and file access behind the <c>config.json</c> calls of <see cref="AppConfig"/>.
/// </summary>
public static partial class AppConfig
{
    /// <summary>Environment variables that stand in for path keys of <c>config.json</c>.</summary>
    private static readonly Dictionary<string, string> PathOverrideEnv = new(StringComparer.Ordinal)
    {
        ["userHomeRoot"] = AppConfigKeys.MagicHomeRootEnv,
        ["jiraTokensDir"] = AppConfigKeys.MagicRuntimeTokensDirEnv
    };

    private static readonly JsonSerializerOptions WriteOptions = new() { WriteIndented = true };

    /// <summary>Serialises every read-modify-write of <c>config.json</c>.</summary>
    public static readonly object FileLock = new();

    private static readonly object CredentialStoreLock = new();
    private static string? CredentialStoreSecretValue;
    private static bool CredentialStoreSecretFetched;

    private static JsonObject? Cache { get; set; }

    /// <summary>The plugin folder: where the tool runs from.</summary>
    public static string GetPluginDir()
    {
        return Path.GetFullPath(AppContext.BaseDirectory);
    }

    private static JsonObject ReadConfigUnlocked(string path)
    {
        // A missing file reads as an empty object; the next load fills it from the templates.
        return File.Exists(path)
            ? JsonNode.Parse(File.ReadAllText(path))?.AsObject() ?? new JsonObject()
            : new JsonObject();
    }

    private static void WriteConfigUnlocked(string path, JsonObject doc)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path))!);
        File.WriteAllText(path, doc.ToJsonString(WriteOptions));
    }

    /// <summary>Adds the standard array fields a config lacks.</summary>
    private static void EnsureStandardArrays(JsonObject doc)
    {
        foreach (var (key, values) in StandardPaths.DefaultArrayMirrorFields)
        {
            if (!doc.ContainsKey(key))
            {
                doc[key] = KeyCollectionEncoding.WriteStringArray(values);
            }
        }
    }

    /// <summary>
    ///     Drops the obsolete token path keys, and takes the template's Jira scope when the stored one
    ///     lacks <c>offline_access</c> (no refresh token is issued without it).
    /// </summary>
    private static void MigrateTokenPathsAndJiraScope(JsonObject doc, JsonObject defaults)
    {
        _ = doc.Remove(AppConfigKeys.JiraTokensDir);
        _ = doc.Remove(AppConfigKeys.PairedBrowserOrigin);
        var scope = doc["JiraScope"]?.ToString();
        if (defaults["JiraScope"] is { } templateScope && scope is not null &&
            !scope.Split(' ').Contains("offline_access"))
        {
            doc["JiraScope"] = templateScope.DeepClone();
        }
    }

    /// <summary>
    ///     Moves a legacy <c>policy</c> object out of <c>config.json</c> into the plugin's
    ///     <c>pr_policy.default.json</c> when that file does not exist yet; left in place when the write fails.
    /// </summary>
    private static void TryMigratePolicyIntoPermissionPolicyJson(JsonObject doc, JsonObject perm)
    {
        if (doc["policy"] is not JsonObject policy)
        {
            return;
        }

        var target = Path.Combine(GetPluginDir(), TemplateLoader.PolicyDefaultTemplateFile);
        if (File.Exists(target))
        {
            return;
        }

        var merged = perm.DeepClone().AsObject();
        foreach (var (key, value) in policy)
        {
            merged[key] = value?.DeepClone();
        }

        try
        {
            WriteConfigUnlocked(target, merged);
            _ = doc.Remove("policy");
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            _ = ex;
        }
    }

    private static bool HasPathOverride(string key)
    {
        return PathOverrideEnv.TryGetValue(key, out var env) && Environment.GetEnvironmentVariable(env) is not null;
    }

    private static string? GetPathOverride(string key)
    {
        return Environment.GetEnvironmentVariable(PathOverrideEnv[key]);
    }

    private static void SetPathOverride(string key, string value)
    {
        Environment.SetEnvironmentVariable(PathOverrideEnv[key], value);
    }

    /// <summary>
    ///     True for a folder of a nested build output (<c>bin/…</c> or <c>obj/…</c>), from which template
    ///     lookups climb towards the project folder.
    /// </summary>
    public static bool IsNestedDotnetWalkPhysicalRoot(string dir)
    {
        var parts = Path.GetFullPath(dir).Split(
            [Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar],
            StringSplitOptions.RemoveEmptyEntries);
        return parts.Any(p => p.Equals("bin", StringComparison.OrdinalIgnoreCase) ||
                              p.Equals("obj", StringComparison.OrdinalIgnoreCase));
    }
}

/// <summary>
///     The Jira settings of a loaded <c>config.json</c>, as the token manager reads them.
/// </summary>
public static class JiraConfigExtensions
{
    extension(JsonObject cfg)
    {
        /// <summary>Atlassian OAuth client id (<c>JiraClientId</c>).</summary>
        public string? JiraClientId => cfg[AppConfigKeys.MagicJiraClientIdJsonParam]?.ToString();

        /// <summary><c>UseJiraOAuth</c>: true or "true" lets expired tokens be refreshed.</summary>
        public bool UseJiraOAuth => bool.TryParse(cfg["UseJiraOAuth"]?.ToString(), out var on) && on;
    }
}
