/*
 * Carries an offer described by version, notes, URL, size in bytes and a mandatory flag. Writing
 * emits all five, while reading treats every one as optional.
 */
using System.Text.Json;

namespace DorvoZa.Technical.Identity;

public class UpdateOfferMessage : BootstrapMessage
{
    public string Version { get; set; } = "";
    public string Notes { get; set; } = "";
    public string Url { get; set; } = "";
    public long SizeBytes { get; set; }
    public bool Mandatory { get; set; }

    protected override void WriteMetadata(Utf8JsonWriter writer)
    {
        writer.WriteString("Version", Version);
        writer.WriteString("Notes", Notes);
        writer.WriteString("Url", Url);
        writer.WriteNumber("SizeBytes", SizeBytes);
        writer.WriteBoolean("Mandatory", Mandatory);
    }

    protected override void ReadMetadata(JsonElement meta)
    {
        Version = meta.TryGetProperty("Version", out var v) ? v.GetString()! : "";
        Notes = meta.TryGetProperty("Notes", out var n) ? n.GetString()! : "";
        Url = meta.TryGetProperty("Url", out var u) ? u.GetString()! : "";
        // A missing SizeBytes reads as 0. A present value that is not an integer within the long
        // range makes GetInt64 throw FormatException.
        SizeBytes = meta.TryGetProperty("SizeBytes", out var s) ? s.GetInt64() : 0;
        // Mandatory is false when absent; a non-boolean value makes GetBoolean throw.
        Mandatory = meta.TryGetProperty("Mandatory", out var m) && m.GetBoolean();
    }
}
