/*
 * Carries two token strings, Token and IdentityToken, written as string properties of Meta.
 */
using System.Text.Json;

namespace DorvoZa.Technical.Identity;

public class TokenResponse : BootstrapMessage
{
    public string Token { get; set; } = "";
    public string IdentityToken { get; set; } = "";

    protected override void WriteMetadata(Utf8JsonWriter writer)
    {
        writer.WriteString("Token", Token);
        writer.WriteString("IdentityToken", IdentityToken);
    }

    protected override void ReadMetadata(JsonElement meta)
    {
        // Both are required: GetProperty throws KeyNotFoundException if either is absent, so no
        // half-filled message is returned.
        Token = meta.GetProperty("Token").GetString()!;
        IdentityToken = meta.GetProperty("IdentityToken").GetString()!;
    }
}
