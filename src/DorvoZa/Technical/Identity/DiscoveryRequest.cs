/*
 * Marks a message with no fields. One shared Instance serves every parse, and both metadata
 * methods do nothing.
 */
using System.Text.Json;

namespace DorvoZa.Technical.Identity;

public class DiscoveryRequest : BootstrapMessage
{
    public static readonly DiscoveryRequest Instance = new();
    protected override void WriteMetadata(Utf8JsonWriter writer) { }
    protected override void ReadMetadata(JsonElement meta) { }
}
