using System.Text.Json.Serialization;

namespace DorvoZa.Identity;

public partial class OktaIdentityClient
{
    private readonly HttpClient _httpClient = new();
    private string? _aiToken;
    private string? _refreshToken;
    private string? _visitorId;

    /// <summary>The loopback address Okta sends the browser back to.</summary>
    public string RedirectUrl { get; set; } = "http://localhost:8080/authorization-code/callback";

    /// <summary>This client's visitor id, sent with each download.</summary>
    private Task<string> GetVisitorIdAsync() => Task.FromResult(_visitorId ??= Guid.NewGuid().ToString("N"));

    /// <summary>The refresh token of the last sign-in.</summary>
    private Task<string?> GetRefreshTokenAsync() => Task.FromResult(_refreshToken);

    /// <summary>Okta's token endpoint answer.</summary>
    private sealed class TokenResponse
    {
        [JsonPropertyName("access_token")]
        public string? AccessToken { get; set; }
    }
}
