using System.Text.Json;

namespace DorvoZa.Identity.Services;

/// <summary>
/// Tokens and profile of a completed sign-in.
/// </summary>
public class AuthenticatedSession
{
    public string? AccessToken { get; init; }
    public string? RefreshToken { get; init; }
    public JsonElement Profile { get; init; }
}
