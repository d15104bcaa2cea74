using System.Text.Json;

namespace DorvoZa.Identity.SimHubPerformanceService.Helpers;

/// <summary>The three tokens the add-on keeps in its settings, as passed over the interop.</summary>
public class AuthSecrets
{
    public string? AccessToken { get; set; }
    public string? RefreshToken { get; set; }
    public string? IdentityToken { get; set; }

    public string Serialize() => JsonSerializer.Serialize(this);
}

public static class JsonHelper
{
    public static T? Deserialize<T>(string json) => JsonSerializer.Deserialize<T>(json);
}
