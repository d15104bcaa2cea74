using System.Text.Json;
using System.Text.Json.Nodes;

namespace DorvoZa.Core;

/// <summary>
///     How key lists and environment values are written into the plugin's <c>config.json</c>.
/// </summary>
public static class KeyCollectionEncoding
{
    /// <summary>Environment variables copied over the template keys they name.</summary>
    private static readonly (string Env, string Key)[] EnvironmentKeys =
    [
        (AppConfigKeys.MagicJiraClientIdEnv, AppConfigKeys.MagicJiraClientIdJsonParam)
    ];

    /// <summary>Sets each template key whose environment variable is set and not blank.</summary>
    public static void ApplyFromEnvironment(JsonObject defaults)
    {
        foreach (var (env, key) in EnvironmentKeys)
        {
            var value = Environment.GetEnvironmentVariable(env);
            if (!string.IsNullOrWhiteSpace(value))
            {
                defaults[key] = value;
            }
        }
    }

    /// <summary>A JSON array of the strings, in order.</summary>
    public static JsonArray WriteStringArray(IEnumerable<string> values)
    {
        return new JsonArray([.. values.Select(static v => (JsonNode?)JsonValue.Create(v))]);
    }

    /// <summary>Indented output for short documents shown on a console.</summary>
    public static JsonSerializerOptions NewCompactPrettyOptions()
    {
        return new JsonSerializerOptions { WriteIndented = true };
    }
}

/// <summary>Passes a value on to a function, for left-to-right call chains.</summary>
public static class PipeExtensions
{
    public static TResult Pipe<T, TResult>(this T value, Func<T, TResult> next)
    {
        return next(value);
    }
}

/// <summary>
///     Templates embedded in the assembly under their relative file name (<c>plugin/config.default.json</c>).
///     None are embedded, so lookups fall through to the physical files.
/// </summary>
public static class EmbeddedTemplateEntry
{
    /// <summary>The embedded template's text, or null when none is embedded under that name.</summary>
    public static string? Get(string relativeFile)
    {
        using var stream = typeof(EmbeddedTemplateEntry).Assembly.GetManifestResourceStream(relativeFile);
        if (stream is null)
        {
            return null;
        }

        using var reader = new StreamReader(stream);
        return reader.ReadToEnd();
    }
}

public static partial class StandardPaths
{
    /// <summary>The embedded permission template (<c>ToolPackage.default.json</c>) as an object, or null.</summary>
    public static JsonElement? PermissionTemplateEmbeddedRoot()
    {
        var text = EmbeddedTemplateEntry.Get(TemplateLoader.PermissionDefaultTemplateFile);
        if (text is null)
        {
            return null;
        }

        using var doc = JsonDocument.Parse(text);
        return doc.RootElement.ValueKind == JsonValueKind.Object ? doc.RootElement.Clone() : null;
    }
}
