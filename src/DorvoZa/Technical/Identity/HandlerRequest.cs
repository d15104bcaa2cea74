/*
 * Carries a request with method, path, port, body, headers and cookies. Writing always emits
 * Headers as an array of Name/Value objects and Cookies as an array of strings. Reading also
 * accepts Headers as a plain JSON object of name-value pairs, so both shapes load into the same
 * BootstrapHeader array.
 */
using System.Collections.Generic;
using System.Text.Json;

namespace DorvoZa.Technical.Identity;

public class HandlerRequest : BootstrapMessage
{
    public string Method { get; set; } = "";
    public string Path { get; set; } = "";
    public ushort Port { get; set; }
    public string Body { get; set; } = "";
    public BootstrapHeader[] Headers { get; set; } = [];
    public string[] Cookies { get; set; } = [];

    protected override void WriteMetadata(Utf8JsonWriter writer)
    {
        writer.WriteString("Method", Method);
        writer.WriteString("Path", Path);
        writer.WriteNumber("Port", Port);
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
        writer.WriteStartArray("Cookies");
        foreach (var c in Cookies)
        {
            writer.WriteStringValue(c);
        }

        writer.WriteEndArray();
    }

    protected override void ReadMetadata(JsonElement meta)
    {
        // Method, Path and Body are required; a missing one makes GetProperty throw
        // KeyNotFoundException.
        Method = meta.GetProperty("Method").GetString()!;
        Path = meta.GetProperty("Path").GetString()!;
        // Port is optional and read only when it is a JSON number, otherwise it keeps its current
        // value, 0 on a new message. A number outside 0 to 65535 or with a fraction makes
        // GetUInt16 throw FormatException.
        if (meta.TryGetProperty("Port", out var p) && p.ValueKind == JsonValueKind.Number)
        {
            Port = p.GetUInt16();
        }

        Body = meta.GetProperty("Body").GetString()!;
        if (meta.TryGetProperty("Headers", out var h))
        {
            var list = new List<BootstrapHeader>();
            if (h.ValueKind == JsonValueKind.Object)
            {
                foreach (var prop in h.EnumerateObject())
                {
                    list.Add(new BootstrapHeader { Name = prop.Name, Value = prop.Value.GetString()! });
                }
            }
            else
            {
                // Any other kind is treated as the array form; a value that is not an array makes
                // EnumerateArray throw InvalidOperationException. An entry lacking Name or Value
                // gets an empty string for it.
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

        // Cookies is optional and, when absent, keeps its current array. Each entry must be a JSON
        // string, or GetString throws InvalidOperationException.
        if (meta.TryGetProperty("Cookies", out var c))
        {
            var list = new List<string>();
            foreach (var entry in c.EnumerateArray())
            {
                list.Add(entry.GetString()!);
            }

            Cookies = [.. list];
        }
    }
}
