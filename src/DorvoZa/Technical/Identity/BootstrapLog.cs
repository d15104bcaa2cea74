/*
 * Carries a log entry as three strings (level, category and text). Each one is written as a Meta
 * property and is optional when read back.
 */
using System.Text.Json;

namespace DorvoZa.Technical.Identity;

public class BootstrapLog : BootstrapMessage
{
    public string Level { get; set; } = "info";
    public string Category { get; set; } = "Core";
    public string Message { get; set; } = "";

    protected override void WriteMetadata(Utf8JsonWriter writer)
    {
        writer.WriteString("Level", Level);
        writer.WriteString("Category", Category);
        writer.WriteString("Message", Message);
    }

    protected override void ReadMetadata(JsonElement meta)
    {
        // A missing property falls back to the same value as its initializer. So a Meta lacking
        // all three reads the same as a message that was parsed with no Meta at all.
        Level = meta.TryGetProperty("Level", out var l) ? l.GetString()! : "info";
        Category = meta.TryGetProperty("Category", out var c) ? c.GetString()! : "Core";
        Message = meta.TryGetProperty("Message", out var m) ? m.GetString()! : "";
    }
}
