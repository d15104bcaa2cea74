using System.Text.Json;
using System.Text.Json.Nodes;

namespace DorvoZa.Core;

/// <summary>
///     Scalar defaults when <c>config.default.json</c> has no key value.
///     Secrets are never stored here; they resolve through <c>ICredentialVault</c>.
/// </summary>
public static class EmbeddedRuntimeDefaults
{
    /// <summary>
    ///     PascalCase default keys: kebab ids from <c>minimal-api-files.md</c> and prior canned prompts.
    ///     Merged before <c>pr_policy.default.json</c> (and policy still overrides when present).
    /// </summary>
    public static IReadOnlyDictionary<string, string> Defaults { get; } = BuildDefaults();

    private static Dictionary<string, string> BuildDefaults()
    {
        string MinimalTargetUrl(int level)
        {
            // Levels map to file names, so level 5 gives "...minimal-api-files-level-5.md".
            return $"https://gitea.example/org/dorvoza/raw/branch/develop/.docs/minimal-api-files-level-{level}.md";
        }

        // Ordinal comparison makes key case significant, so "Plan" and "plan" are separate keys.
        return new Dictionary<string, string>(StringComparer.Ordinal)
        {
            ["minimum_api_level"] = "1",
            ["latest_api_level"] = "5",
            ["minimalApi_target_url"] = MinimalTargetUrl(1),
            ["latestApi_target_url"] = MinimalTargetUrl(5),
            ["minimalApi_base_url"] = "https://gitea.example/org/dorvoza/raw/branch/develop",
            ["latestApi_base_url"] = "https://gitea.example/org/dorvoza/raw/branch/develop",
            ["ezLLM_target_url"] = "https://ezllm.example/v2",
            ["control_target"] = "Control File",
            ["implementation_target"] = "Implementation Output",
            ["task_id"] = "Task 1",
            ["context_commit_id"] = "unknown",
            ["plan"] = "dry_run",
            ["implement"] = "dry_run",
            ["dependency_cap"] = "49",
            ["requestId"] = string.Empty,
            ["bbLinkRequestType"] = "dorvoza",
            ["requestArgumentValue"] = "{}",
            ["action_types"] = "delete,insert,replace",
            ["specialKeyPlaceholder"] = "S_key",
            ["sensitiveKeys"] =
                "appsettings.json,launchSettings.json,FETCH_HEAD,tokens,app.config,show settings,config.json",
            ["allowedDirectories"] = "src/,lib/,artifact (prev title of docs)",
            ["allowedCommands"] = "Add-Binding,Get-Path",
            ["token_lj"] = string.Empty,
            ["token_doc_thumbhair"] = string.Empty,
            ["token_doc_chest"] = string.Empty,
            ["token_doc_yield"] = string.Empty,
            ["token_doc_income"] = string.Empty
        };
    }
}

/// <summary>
///     Milestone 2 / 3 protocol-family prefix defaults: any sibling of the current branch that shares one of
///     these segment-aligned prefixes is genuinely related (e.g. <c>179-rework</c> ↔ <c>179-001-export</c>,
///     <c>162-fix-001</c> ↔ <c>162-fix-002-rebase</c>). The default list intentionally does NOT include a
///     naked milestone/version prefix such as <c>1.13</c> or <c>v2.1</c>, because that would sweep
///     unrelated <c>1.13.5</c> / <c>2.1.3</c> / <c>2.1.4</c> branches into sibling family. Consumers that want
///     broad family matching can extend the configured <c>branchFamilyPrefixes</c> as needed.
/// </summary>
public static class BranchFamilyPrefixesDefaults
{
    /// <summary>
    ///     Conservative default <c>branchFamilyPrefixes</c> set: well-known protocol/feature roots whose appearance
    ///     in a sibling branch name is a strong protocol-family signal, not coincidence.
    /// </summary>
    public static readonly string[] Prefixes =
    [
        "179",
        "162",
        "043",
        "003"
    ];

    /// <summary>
    ///     Copy suitable for callers that mutate the list (matches the pre-centralization inline array).
    /// </summary>
    public static string[] NewMutableCopy()
    {
        // A fresh copy on each call, so callers that mutate it cannot change the shared Prefixes
        // array.
        return [.. BranchFamilyPrefixesDefaults.Prefixes];
    }
}

/// <summary>
///     Scalar top-level fields embedded in templates (startup read, not on the HTTP hot path).
/// </summary>
public static partial class StandardPaths
{
    /// <summary>
    ///     Resolved key→value defaults: <see cref="EmbeddedRuntimeDefaults.Defaults"/> first, then
    ///     <c>pr_policy.default.json</c> then legacy <c>config.default.json</c> keys, then minimal template embed,
    ///     then universal floor.
    /// </summary>
    public static JsonElement DefaultsRoot()
    {
        var dict = new Dictionary<string, JsonElement>(StringComparer.Ordinal);
        foreach (var kv in EmbeddedRuntimeDefaults.Defaults)
        {
            // Each string default becomes a JSON string element; numeric-looking values such as
            // "49" stay strings.
            dict[kv.Key] = JsonSerializer.SerializeToElement(kv.Value);
        }

        static Dictionary<string, JsonElement>? TryClonePermission(
            Func<JsonObject?> loadPermission
        )
        {
            var root = loadPermission();
            // A null or empty object counts as absent, which lets the caller fall back to the
            // config template.
            if (root is not { Count: > 0 })
            {
                return null;
            }

            var dict = new Dictionary<string, JsonElement>(StringComparer.Ordinal);
            foreach (var (key, node) in root)
            {
                // Null-valued keys are skipped, so they do not override earlier layers.
                if (node is null)
                {
                    continue;
                }

                using var doc = JsonDocument.Parse(node.ToJsonString());
                // The element is cloned because it must outlive the JsonDocument disposed at the
                // end of this iteration.
                dict[key] = doc.RootElement.Clone();
            }

            return dict;
        }

        // The config-template fallback applies only when the permission object is empty; since
        // that object starts from the runtime defaults, it is rarely empty.
        var permissionPolicy =
            TryClonePermission(TemplateLoader.PermissionPolicyJsonObject)
            ?? TryClonePermission(TemplateLoader.DefaultConfigJsonObject);
        if (permissionPolicy is not null)
        {
            foreach (var (key, element) in permissionPolicy)
            {
                dict[key] = element;
            }
        }

        var embedded = PermissionTemplateEmbeddedRoot();
        if (embedded is not null)
        {
            foreach (var property in embedded.Value.EnumerateObject())
            {
                // Embedded template values override every earlier layer, policy file included.
                dict[property.Name] = property.Value;
            }
        }

        foreach (var (key, element) in UniversalFloor)
        {
            // The floor fills only keys that are still missing, so it never overrides anything
            // above it.
            if (!dict.ContainsKey(key))
            {
                dict[key] = JsonSerializer.SerializeToElement(element);
            }
        }

        var merged = new JsonObject();
        foreach (var (key, element) in dict)
        {
            merged[key] = JsonNode.Parse(element.GetRawText());
        }

        // The resulting document is not disposed, because the returned element depends on it
        // staying alive.
        return JsonDocument.Parse(merged.ToJsonString()).RootElement;
    }

    /// <summary>
    ///     Immutable array-shaped defaults so callers copying only <code>default.*[]</code> still see the standard lists.
    /// </summary>
    public static IReadOnlyDictionary<string, string[]> DefaultArrayMirrorFields { get; } = new Dictionary<string, string[]>(
        StringComparer.Ordinal
    )
    {
        ["action_types"] = ["delete", "insert", "replace"],
        ["sensitive_keys"] =
        [
            "appsettings.json",
            "launchSettings.json",
            "FETCH_HEAD",
            "tokens",
            "app.config",
            "show settings",
            "config.json"
        ],
        ["path_allowlist"] = ["src/", "lib/", "artifact (prev title of docs)"],
        ["allowed_commands"] = ["Add-Binding", "Get-Path"]
    };

    /// <summary>
    /// The floor uses snake_case names where the runtime defaults use camelCase, such as request_id
    /// versus requestId, so both spellings can appear in the merged result.
    /// </summary>
    private static readonly IReadOnlyDictionary<string, string> UniversalFloor =
        new Dictionary<string, string>(StringComparer.Ordinal)
        {
            ["minimum_api_level"] = "1",
            ["latest_api_level"] = "5",
            ["minimalApi_target_url"] = "https://gitea.example/org/dorvoza/raw/branch/develop/.docs/minimal-api-files-level-1.md",
            ["latestApi_target_url"] = "https://gitea.example/org/dorvoza/raw/branch/develop/.docs/minimal-api-files-level-5.md",
            ["minimalApi_base_url"] = "https://gitea.example/org/dorvoza/raw/branch/develop",
            ["latestApi_base_url"] = "https://gitea.example/org/dorvoza/raw/branch/develop",
            ["ezLLM_target_url"] = "https://ezllm.example/v2",
            ["control_target"] = "Control File",
            ["implementation_target"] = "Implementation Output",
            ["payload_target"] = "Minimal API Payload Document",
            ["task_id"] = "Task 1",
            ["context_commit_id"] = "unknown",
            ["plan"] = "dry_run",
            ["implement"] = "dry_run",
            ["dependency_cap"] = "49",
            ["request_id"] = string.Empty,
            ["bbLink_request_type"] = "dorvoza",
            ["request_argument_value"] = "{}",
            ["action_types"] = "delete,insert,replace",
            ["specialKeyPlaceholder"] = "S_key",
            ["sensitive_keys"] =
                "appsettings.json,launchSettings.json,FETCH_HEAD,tokens,app.config,show settings,config.json",
            ["path_allowlist"] = "src/,lib/,artifact (prev title of docs)",
            ["allowed_commands"] = "Add-Binding,Get-Path",
            ["token_lj"] = string.Empty,
            ["token_doc_thumbhair"] = string.Empty,
            ["token_doc_chest"] = string.Empty,
            ["token_doc_yield"] = string.Empty,
            ["token_doc_income"] = string.Empty
        };
}
