/*
 * Persists the three login tokens as one JSON object in a single file, reads that object back, and
 * deletes the file on logout. The file path is fixed at construction and shared by all three
 * methods.
 */
using System.Text.Json;

public class JwtManager
{
    private readonly string TOKEN_FILE_NAME;

    private readonly string _tokenFile;
    public JwtManager()
    {
        _tokenFile = "";
        // Path.Combine with an empty first part returns just the file name, so this instance uses
        // "JwtManager.json" in the current working directory.
        TOKEN_FILE_NAME = Path.Combine(_tokenFile, $"JwtManager.json");
    }

    public JwtManager(string directory)
    {
        _tokenFile = Path.Combine(directory, "JwtManager._conf");
        // "JwtManager._conf" becomes a folder, e.g. directory "data" gives
        // "data/JwtManager._conf/JwtManager.json".
        TOKEN_FILE_NAME = Path.Combine(_tokenFile, $"JwtManager.json");

    }

    public async Task SaveTokensAsync(string accessToken, string identityToken, string refreshToken)
    {
        var tokens = new
        {
            AccessToken = accessToken,
            IdentityToken = identityToken,
            RefreshToken = refreshToken
        };

        var json = JsonSerializer.Serialize(tokens);
        var tokenDirectory = Path.GetDirectoryName(TOKEN_FILE_NAME);
        // The folder is created before writing, because WriteAllTextAsync does not create missing
        // directories.
        if (!string.IsNullOrEmpty(tokenDirectory)) Directory.CreateDirectory(tokenDirectory);
        await File.WriteAllTextAsync(TOKEN_FILE_NAME, json);
    }

    public async Task<JsonElement?> LoadTokensAsync()
    {
        if (File.Exists(TOKEN_FILE_NAME))
        {
            var json = await File.ReadAllTextAsync(TOKEN_FILE_NAME);
            // A missing file yields null, while malformed JSON throws JsonException.
            return JsonSerializer.Deserialize<JsonElement>(json);
        }

        return null;
    }

    public void ClearTokens()
    {
        if (File.Exists(TOKEN_FILE_NAME))
        {
            // Only the file is removed; its folder stays.
            File.Delete(TOKEN_FILE_NAME);
        }
    }
}
