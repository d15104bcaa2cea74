using System.Text.Json.Serialization;

namespace DorvoZa.Identity;

public partial class AuthService
{
    /// <summary>
    /// The OAuth token endpoint's answer (GitHub, Discord) as HandleTokenExchange reads it.
    /// </summary>
    public sealed class TokenResponse
    {
        [JsonPropertyName("access_token")]
        public string? AccessToken { get; set; }

        [JsonPropertyName("token_type")]
        public string? TokenType { get; set; }
    }
}
