/*
 * Carries a username and password as two string properties. Both are required when read, and a
 * missing one makes GetProperty throw KeyNotFoundException.
 */
using System.Text.Json;

namespace DorvoZa.Technical.Identity;

public class MfaChallenge : BootstrapMessage
{
    public string Username { get; set; } = "";
    public string Password { get; set; } = "";

    protected override void WriteMetadata(Utf8JsonWriter writer)
    {
        writer.WriteString("Username", Username);
        writer.WriteString("Password", Password);
    }

    protected override void ReadMetadata(JsonElement meta)
    {
        Username = meta.GetProperty("Username").GetString()!;
        Password = meta.GetProperty("Password").GetString()!;
    }
}
