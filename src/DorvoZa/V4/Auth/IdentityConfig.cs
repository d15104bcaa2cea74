using System.Text.Json;

namespace DorvoZa.V4.Auth;

/// <summary>Token endpoint, client id and the token file of the V4 client.</summary>
public static class IdentityConfig
{
    public static string TokenEndpoint { get; set; } = $"{DorvoZa.Identity.IdentityConfig.Authority}/connect/token";

    public static string ClientIdTuner { get; set; } = DorvoZa.Identity.IdentityConfig.ClientId;

    public static string TokensPath { get; set; } = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DorvoZa", "V4", "tokens.json");

    /// <summary>The saved tokens, or null when none are saved or the file cannot be read.</summary>
    public static StoredTokens? LoadTokens()
    {
        try
        {
            return File.Exists(TokensPath) ? JsonSerializer.Deserialize<StoredTokens>(File.ReadAllText(TokensPath)) : null;
        }
        catch (JsonException) { return null; }
    }

    public static void SaveTokens(StoredTokens tokens)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(TokensPath)!);
        File.WriteAllText(TokensPath, JsonSerializer.Serialize(tokens));
    }
}
