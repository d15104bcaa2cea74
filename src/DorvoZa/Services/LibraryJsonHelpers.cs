/*
 * Converts JSON reply text into nested dictionaries and lists for EdgeClient, and builds flat JSON
 * object text from a map. Parsing goes through JsonDocument: ConvertObject and ConvertElement turn
 * objects into case-insensitive Dictionary<string, object?>, arrays into List<object?>, and
 * scalars into string, long, double or bool. Parse errors are caught and turned into null or an
 * empty list instead of exceptions.
 */
using System.Text;
using System.Text.Json;

namespace DorvoZa.Services;

public static class LibraryJsonHelpers
{
    /// <summary>
    /// An array root yields its first object element, skipping non-objects; an object root yields
    /// itself. Any other root, blank text or invalid JSON yields null.
    /// </summary>
    public static Dictionary<string, object?>? ParseFirstStringMap(string responseText)
    {
        var text = (responseText ?? string.Empty).Trim();
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }

        return ParseFirstStringMapInternal(text);
    }

    /// <summary>
    /// Only an array root is read, with its object elements converted and the rest skipped. An
    /// object root, blank text or invalid JSON all give an empty list.
    /// </summary>
    public static List<Dictionary<string, object?>> ParseStringMapArray(string responseText)
    {
        var text = (responseText ?? string.Empty).Trim();
        if (string.IsNullOrEmpty(text))
        {
            return [];
        }

        try
        {
            using var doc = JsonDocument.Parse(text);
            var result = new List<Dictionary<string, object?>>();
            if (doc.RootElement.ValueKind == JsonValueKind.Array)
            {
                foreach (var item in doc.RootElement.EnumerateArray())
                {
                    if (item.ValueKind == JsonValueKind.Object)
                    {
                        result.Add(ConvertObject(item));
                    }
                }
            }
            return result;
        }
        catch
        {
            return [];
        }
    }

    /// <summary>
    /// A string payload is passed through trimmed, a Dictionary&lt;string, object?&gt; becomes a
    /// one-level JSON object, and anything else becomes an empty string. Example: a=1, b=null,
    /// c=[1,2] gives {"a":"1","b":null,"c":"[1,2]"}, since every non-null value, numbers and nested
    /// lists included, is written as a JSON string.
    /// </summary>
    public static string BuildPayloadText(object? payloadObj)
    {
        if (payloadObj is string payloadText)
        {
            return payloadText.Trim();
        }

        var payloadMap = AsAnyMap(payloadObj);
        if (payloadMap is null)
        {
            return string.Empty;
        }

        var sb = new StringBuilder();
        sb.Append('{');
        var first = true;
        foreach (var kvp in payloadMap)
        {
            // Blank keys are skipped before first is cleared, so they never cause a stray comma.
            if (string.IsNullOrWhiteSpace(kvp.Key))
            {
                continue;
            }

            if (!first)
            {
                sb.Append(',');
            }
            first = false;

            var key = JsonEnc(kvp.Key);
            var val = kvp.Value;
            sb.Append(key);
            sb.Append(':');
            if (val is string s)
            {
                sb.Append(JsonEnc(s));
            }
            else if (val is null)
            {
                sb.Append("null");
            }
            else
            {
                sb.Append(JsonEnc(Convert.ToString(val, System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty));
            }
        }
        sb.Append('}');
        return sb.ToString();
    }

    public static string JsonEnc(string? value)
    {
        var text = value ?? string.Empty;
        var opts = new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.Default };
        return JsonSerializer.Serialize(text, opts);
    }

    private static Dictionary<string, object?>? ParseFirstStringMapInternal(string text)
    {
        try
        {
            using var doc = JsonDocument.Parse(text);
            var root = doc.RootElement;
            if (root.ValueKind == JsonValueKind.Array)
            {
                foreach (var item in root.EnumerateArray())
                {
                    if (item.ValueKind == JsonValueKind.Object)
                    {
                        return ConvertObject(item);
                    }
                }
                return null;
            }

            return root.ValueKind == JsonValueKind.Object ? ConvertObject(root) : null;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Keys compare case-insensitively, so JSON names that differ only in case end up as one entry
    /// holding the later value.
    /// </summary>
    private static Dictionary<string, object?> ConvertObject(JsonElement element)
    {
        var result = new Dictionary<string, object?>(StringComparer.OrdinalIgnoreCase);
        foreach (var prop in element.EnumerateObject())
        {
            result[prop.Name] = ConvertElement(prop.Value);
        }
        return result;
    }

    /// <summary>
    /// Numbers become long when integral and in range, otherwise double, with the raw text as a
    /// last resort; for example 42 gives 42L and 2.5 gives 2.5. Null and any other kind become
    /// null.
    /// </summary>
    private static object? ConvertElement(JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                return ConvertObject(element);
            case JsonValueKind.Array:
            {
                var list = new List<object?>();
                foreach (var item in element.EnumerateArray())
                {
                    list.Add(ConvertElement(item));
                }
                return list;
            }
            case JsonValueKind.String:
                return element.GetString();
            case JsonValueKind.Number:
                if (element.TryGetInt64(out var l)) return l;
                if (element.TryGetDouble(out var d)) return d;
                return element.GetRawText();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            default:
                return null;
        }
    }

    /// <summary>
    /// Only Dictionary&lt;string, object?&gt; is accepted. Nested dictionaries and lists are
    /// serialized to JSON text and other values become invariant-culture strings, so 2.5 stays
    /// "2.5" in any locale. The copy is case-insensitive, so keys that differ only in case keep the
    /// last value.
    /// </summary>
    private static Dictionary<string, string?>? AsAnyMap(object? value)
    {
        if (value is Dictionary<string, object?> untyped)
        {
            var outMap = new Dictionary<string, string?>(StringComparer.OrdinalIgnoreCase);
            foreach (var kvp in untyped)
            {
                outMap[kvp.Key] = kvp.Value switch
                {
                    null => null,
                    string str => str,
                    System.Collections.IDictionary or System.Collections.IList => JsonSerializer.Serialize(kvp.Value),
                    _ => Convert.ToString(kvp.Value, System.Globalization.CultureInfo.InvariantCulture)
                };
            }
            return outMap;
        }
        return null;
    }
}
