/*
 * Carries an action name and a file name as two string properties of Meta.
 */
using System.Text.Json;

namespace DorvoZa.Technical.Identity;

public class UpdateActionMessage : BootstrapMessage
{
    public string Action { get; set; } = "";
    public string File { get; set; } = "";

    protected override void WriteMetadata(Utf8JsonWriter writer)
    {
        writer.WriteString("Action", Action);
        writer.WriteString("File", File);
    }

    protected override void ReadMetadata(JsonElement meta)
    {
        // Both are optional, and a missing one resets to an empty string rather than throwing,
        // unlike most other messages here.
        Action = meta.TryGetProperty("Action", out var a) ? a.GetString()! : "";
        File = meta.TryGetProperty("File", out var f) ? f.GetString()! : "";
    }
}
