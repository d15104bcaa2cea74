/*
 * Posts JSON payloads to Supabase edge functions and reads the replies as loose string-keyed maps.
 * FunctionUrlFor maps an action name to a URL under SUPABASE_FUNCTIONS_URL. PostAsync sends the
 * request with key headers taken from the environment and turns HTTP errors into ok=false maps.
 * The remaining helpers read ok, reason, nested maps and lists from what PostAsync returns.
 * Environment variables are read on every call, and one shared HttpClient serves all requests.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using DorvoZa.Models;

namespace DorvoZa.Services;

public static class EdgeClient
{
    private static readonly HttpClient Http = new();
    /// <summary>
    /// Reference cycles in a payload are written as null instead of throwing, and null properties
    /// are still written.
    /// </summary>
    private static readonly JsonSerializerOptions JsonWriteOptions = new()
    {
        ReferenceHandler = ReferenceHandler.IgnoreCycles,
        DefaultIgnoreCondition = JsonIgnoreCondition.Never
    };

    /// <summary>
    /// The action is trimmed and lowercased first. A blank base URL or blank action gives null, an
    /// action containing '/' is used as a path, and the five named actions sit directly under the
    /// base. Anything else goes under /trigger/ with underscores turned into hyphens, so
    /// "Trigger_Door_Open" becomes trigger/trigger-door-open and "obras-list" becomes
    /// trigger/obras-list.
    /// </summary>
    public static string? FunctionUrlFor(string action)
    {
        var baseUrl = (Environment.GetEnvironmentVariable("SUPABASE_FUNCTIONS_URL") ?? string.Empty).Trim().TrimEnd('/');
        if (baseUrl.Length == 0)
        {
            return null;
        }

        var normalized = (action ?? string.Empty).Trim().ToLowerInvariant();
        if (normalized.Length == 0)
        {
            return null;
        }

        if (normalized.Contains('/'))
        {
            return $"{baseUrl}/{normalized.TrimStart('/')}";
        }

        if (normalized is "authorize" or "emit-license-request" or "admin-prepare-license" or "admin-build-token" or "admin-export-license")
        {
            return $"{baseUrl}/{normalized}";
        }

        var route = normalized
            .Replace("trigger_", "trigger-")
            .Replace('_', '-');
        return $"{baseUrl}/trigger/{route}";
    }

    /// <summary>
    /// Returns ok=false with FUNCTION_URL_NOT_CONFIGURED when no URL can be built and ok=false with
    /// HTTP_&lt;status&gt; for any status of 400 or above. A blank body gives an empty map;
    /// otherwise the reply's first JSON object is returned, or an empty map when the body is not
    /// JSON. Transport failures and cancellation are not caught and surface as exceptions.
    /// </summary>
    public static async Task<Dictionary<string, object?>> PostAsync(
        string action,
        Dictionary<string, object?> payload,
        CancellationToken cancellationToken)
    {
        var url = FunctionUrlFor(action);
        if (url is null)
        {
            return new Dictionary<string, object?>
            {
                ["ok"] = false,
                ["reason"] = "FUNCTION_URL_NOT_CONFIGURED"
            };
        }

        var body = JsonSerializer.Serialize(payload, JsonWriteOptions);
        using var req = new HttpRequestMessage(HttpMethod.Post, url);
        req.Content = new StringContent(body, Encoding.UTF8, "application/json");

        var serviceKey = (Environment.GetEnvironmentVariable("SUPABASE_SERVICE_KEY") ?? string.Empty).Trim();
        var functionsKey = (Environment.GetEnvironmentVariable("SUPABASE_FUNCTIONS_KEY") ?? string.Empty).Trim();
        var anonKey = (Environment.GetEnvironmentVariable("SUPABASE_ANON_KEY") ?? string.Empty).Trim();
        // The service key header is added on its own. The function key header uses
        // SUPABASE_FUNCTIONS_KEY and falls back to SUPABASE_ANON_KEY only when that is blank, and
        // blank keys add no header.
        if (serviceKey.Length > 0)
        {
            req.Headers.TryAddWithoutValidation("x-sysafen-service-key", serviceKey);
        }
        if (functionsKey.Length > 0)
        {
            req.Headers.TryAddWithoutValidation("x-sysafen-function-key", functionsKey);
        }
        else if (anonKey.Length > 0)
        {
            req.Headers.TryAddWithoutValidation("x-sysafen-function-key", anonKey);
        }

        using var res = await Http.SendAsync(req, cancellationToken);
        var txt = await res.Content.ReadAsStringAsync(cancellationToken);
        if ((int)res.StatusCode >= 400)
        {
            return new Dictionary<string, object?>
            {
                ["ok"] = false,
                ["reason"] = $"HTTP_{(int)res.StatusCode}"
            };
        }

        if (string.IsNullOrWhiteSpace(txt))
        {
            return new Dictionary<string, object?>();
        }

        return LibraryJsonHelpers.ParseFirstStringMap(txt) ?? new Dictionary<string, object?>();
    }

    public static bool IsOk(Dictionary<string, object?> payload)
    {
        // A parsed boolean true converts to "True", which still matches case-insensitively, as
        // does the string "true". A missing or null ok, and any other value, count as not ok.
        return string.Equals(ValueString(payload, "ok"), "true", StringComparison.OrdinalIgnoreCase);
    }

    public static string Reason(Dictionary<string, object?> payload)
    {
        return ValueString(payload, "reason") ?? string.Empty;
    }

    public static string? ValueString(Dictionary<string, object?> map, string key)
    {
        if (!map.TryGetValue(key, out var value) || value is null)
        {
            return null;
        }
        return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Nested objects parsed by LibraryJsonHelpers are already Dictionary&lt;string, object?&gt;
    /// with case-insensitive keys and are returned as they are. String-valued maps are copied into
    /// a new map with default, case-sensitive keys, and other value types give null.
    /// </summary>
    public static Dictionary<string, object?>? GetMap(Dictionary<string, object?> payload, string key)
    {
        if (!payload.TryGetValue(key, out var raw) || raw is null)
        {
            return null;
        }

        if (raw is Dictionary<string, object?> typed)
        {
            return typed;
        }

        if (raw is Dictionary<string, string?> outTyped)
        {
            return outTyped.ToDictionary(kv => kv.Key, kv => (object?)kv.Value);
        }

        return null;
    }

    /// <summary>
    /// Example: " cam 01/A " is trimmed and becomes "cam_01_A", since only ASCII letters, digits,
    /// '_', '.' and '-' survive. Blank input becomes "local", and results longer than 120
    /// characters are cut.
    /// </summary>
    public static string TrackingSafe(string? value)
    {
        var text = (value ?? string.Empty).Trim();
        if (text.Length == 0)
        {
            return "local";
        }

        text = System.Text.RegularExpressions.Regex.Replace(text, "[^a-zA-Z0-9_.-]", "_");
        return text.Length <= 120 ? text : text[..120];
    }

    /// <summary>
    /// Only a List&lt;object?&gt; value is read, the type LibraryJsonHelpers produces for JSON
    /// arrays. Items that are not maps are skipped, so the list may come back empty.
    /// </summary>
    public static List<Dictionary<string, object?>>? GetMaps(Dictionary<string, object?> payload, string key)
    {
        if (!payload.TryGetValue(key, out var raw) || raw is null)
        {
            return null;
        }

        if (raw is List<object?> raw2)
        {
            var result = new List<Dictionary<string, object?>>();
            foreach (var item in raw2)
            {
                if (item is Dictionary<string, object?> typed)
                {
                    result.Add(typed);
                }
                else if (item is Dictionary<string, string?> outTyped)
                {
                    result.Add(outTyped.ToDictionary(kv => kv.Key, kv => (object?)kv.Value));
                }
            }
            return result;
        }

        return null;
    }

    /// <summary>
    /// The legacy key is tried only when the data key is missing, null or not a list; an empty list
    /// under the data key is returned as it is.
    /// </summary>
    public static List<Dictionary<string, object?>>? GetMaps(Dictionary<string, object?> payload, string dataKey, string legacyKey)
    {
        return GetMaps(payload, dataKey) ?? GetMaps(payload, legacyKey);
    }
}
