using System.Text.Json;
using System.Text.Json.Nodes;
using DorvoZa.Identity.Ui;

namespace DorvoZa.Data;

/// <summary>
/// The forum client's stored values: the API tokens ("Access_Token", "Refresh_Token"), the forum's
/// address ("forum_url") and the account ("username", "password"), as one JSON object in
/// forum-identity.json under the identity output folder (DORVOZA_IDENTITY_OUT_DIR).
/// </summary>
public static class IdentityToken
{
    static readonly object Gate = new();

    static string FilePath => Path.Combine(UiSettings.GetOutDir(), "forum-identity.json");

    static JsonObject Load() =>
        File.Exists(FilePath) ? JsonNode.Parse(File.ReadAllText(FilePath)) as JsonObject ?? [] : [];

    public static string? GetToken(string key)
    {
        lock (Gate)
            return Load()[key]?.GetValue<string>();
    }

    public static void SetTokens(string accessToken, string refreshToken)
    {
        lock (Gate)
        {
            var values = Load();
            values["Access_Token"] = accessToken;
            values["Refresh_Token"] = refreshToken;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath)!);
            File.WriteAllText(FilePath, values.ToJsonString());
        }
    }

    public static string? GetUsername() => GetToken("username");

    public static string? GetPassword() => GetToken("password");
}
