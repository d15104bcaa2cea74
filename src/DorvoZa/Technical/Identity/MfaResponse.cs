/*
 * Carries one Confirmed flag written as a JSON boolean.
 */
using System.Text.Json;

namespace DorvoZa.Technical.Identity;

public class MfaResponse : BootstrapMessage
{
    public bool Confirmed { get; set; }

    protected override void WriteMetadata(Utf8JsonWriter writer)
    {
        writer.WriteBoolean("Confirmed", Confirmed);
    }

    protected override void ReadMetadata(JsonElement meta)
    {
        // A missing Confirmed reads as false; a present value that is not true or false makes
        // GetBoolean throw.
        Confirmed = meta.TryGetProperty("Confirmed", out var c) && c.GetBoolean();
    }
}
