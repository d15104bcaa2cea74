/*
 * Carries two strings, Authority and SignIn, written as JSON string properties of Meta.
 */
using System.Text.Json;

namespace DorvoZa.Technical.Identity;

public class DiscoveryResponse : BootstrapMessage
{
    public string Authority { get; set; } = "";
    public string SignIn { get; set; } = "";

    protected override void WriteMetadata(Utf8JsonWriter writer)
    {
        writer.WriteString("Authority", Authority);
        writer.WriteString("SignIn", SignIn);
    }

    protected override void ReadMetadata(JsonElement meta)
    {
        // Both properties are required: GetProperty throws KeyNotFoundException if either is
        // missing from Meta.
        Authority = meta.GetProperty("Authority").GetString()!;
        SignIn = meta.GetProperty("SignIn").GetString()!;
    }
}
