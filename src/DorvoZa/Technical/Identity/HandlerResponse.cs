/*
 * Carries a response with a status code, body, headers and cookies to set. It is written as a
 * number, a string and two arrays. Reading takes Headers either as an array of Name/Value objects
 * or as a plain object of name-value pairs.
 */
using System.Collections.Generic;
using System.Text.Json;

namespace DorvoZa.Technical.Identity;

public class HandlerResponse : BootstrapMessage
{
    public int Status { get; set; }
    public string Body { get; set; } = "";
    public BootstrapHeader[] Headers { get; set; } = [];
    public string[] SetCookies { get; set; } = [];

    protected override void WriteMetadata(Utf8JsonWriter writer)
    {
        writer.WriteNumber("Status", Status);
        writer.WriteString("Body", Body);
        writer.WriteStartArray("Headers");
        foreach (var h in Headers)
        {
            writer.WriteStartObject();
            writer.WriteString("Name", h.Name);
            writer.WriteString("Value", h.Value);
            writer.WriteEndObject();
        }

        writer.WriteEndArray();
        writer.WriteStartArray("SetCookies");
        foreach (var c in SetCookies)
        {
            writer.WriteStringValue(c);
        }

        writer.WriteEndArray();
    }

    protected override void ReadMetadata(JsonElement meta)
    {
        // Status and Body are required. GetInt32 also throws FormatException when Status is not an
        // integer that fits in an int.
        Status = meta.GetProperty("Status").GetInt32();
        Body = meta.GetProperty("Body").GetString()!;
        if (meta.TryGetProperty("Headers", out var h))
        {
            var list = new List<BootstrapHeader>();
            // The object form maps each property name to a header name, while the array form takes
            // Name and Value from each entry and uses an empty string for a missing one.
            if (h.ValueKind == JsonValueKind.Object)
            {
                foreach (var prop in h.EnumerateObject())
                {
                    list.Add(new BootstrapHeader { Name = prop.Name, Value = prop.Value.GetString()! });
                }
            }
            else
            {
                foreach (var entry in h.EnumerateArray())
                {
                    list.Add(new BootstrapHeader
                    {
                        Name = entry.TryGetProperty("Name", out var n) ? n.GetString()! : "",
                        Value = entry.TryGetProperty("Value", out var v) ? v.GetString()! : ""
                    });
                }
            }

            Headers = [.. list];
        }

        // SetCookies is optional; when present it must be an array of strings, and when absent the
        // current array stays.
        if (meta.TryGetProperty("SetCookies", out var c))
        {
            var list = new List<string>();
            foreach (var entry in c.EnumerateArray())
            {
                list.Add(entry.GetString()!);
            }

            SetCookies = [.. list];
        }
    }
}
