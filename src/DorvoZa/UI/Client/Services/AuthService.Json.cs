using System.Security.Claims;
using System.Text.Json.Serialization;

namespace DorvoZa.UI.Client.Services;

public partial class AuthService
{
    /// <summary>
    /// Reads the local web service's camelCase replies and the auth.json cache, property names
    /// compared without case.
    /// </summary>
    [JsonSourceGenerationOptions(PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase, PropertyNameCaseInsensitive = true, WriteIndented = true)]
    [JsonSerializable(typeof(AuthStateResponse))]
    [JsonSerializable(typeof(TokenResponse))]
    [JsonSerializable(typeof(AuthStateCache))]
    private sealed partial class CasingJsonContext : JsonSerializerContext;
}

/// <summary>Reply of the service's /auth/status, /auth/login and /auth/restore.</summary>
public sealed record AuthStateResponse
{
    public bool Authenticated { get; init; }
    public string? DisplayName { get; init; }
    public string? Email { get; init; }
    public string? Sub { get; init; }
    public string? FirstName { get; init; }
    public string? LastName { get; init; }
    public string? PhoneNumber { get; init; }
}

/// <summary>Reply of the service's /auth/token.</summary>
public sealed record TokenResponse
{
    public string? AccessToken { get; init; }
}

/// <summary>Outcome of <see cref="AuthService.LoginAsync"/>.</summary>
public sealed class LoginResult
{
    public ClaimsPrincipal? UserInfo { get; init; }
    public AuthState State { get; init; }
    public bool RememberMe { get; init; }
}
