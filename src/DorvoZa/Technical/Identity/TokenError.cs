/*
 * Carries an error code and its description as two string properties of Meta.
 */
using System.Text.Json;

namespace DorvoZa.Technical.Identity;

public class TokenError : BootstrapMessage
{
    public string Error { get; set; } = "";
    public string ErrorDescription { get; set; } = "";

    protected override void WriteMetadata(Utf8JsonWriter writer)
    {
        writer.WriteString("Error", Error);
        writer.WriteString("ErrorDescription", ErrorDescription);
    }

    protected override void ReadMetadata(JsonElement meta)
    {
        // Both are required: a Meta missing either throws KeyNotFoundException instead of keeping
        // the empty defaults.
        Error = meta.GetProperty("Error").GetString()!;
        ErrorDescription = meta.GetProperty("ErrorDescription").GetString()!;
    }
}
