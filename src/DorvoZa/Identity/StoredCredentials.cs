/*
 * Shape of the file CredentialStore reads and writes; the JsonPropertyName attributes fix its
 * snake_case keys, so changing one leaves existing files unable to fill that property.
 */
using System.Text.Json.Serialization;

namespace DorvoZa.Identity;

/// <summary>What we persist locally. Refresh token is encrypted with DPAPI on Windows.</summary>
public sealed record StoredCredentials
{
    [JsonPropertyName("user_id")]              public string? UserId        { get; init; }
    [JsonPropertyName("username")]             public string? Username      { get; init; }
    [JsonPropertyName("email")]                public string? Email         { get; init; }
    [JsonPropertyName("access_token")]         public string? AccessToken   { get; init; }
    /// <summary>
    /// Holds Dpapi.Encrypt output: base64 text, or null when protection was unavailable.
    /// </summary>
    [JsonPropertyName("refresh_token_enc")]    public string? RefreshTokenEnc { get; init; }
    [JsonPropertyName("expires_at")]           public DateTimeOffset? ExpiresAt { get; init; }
}
