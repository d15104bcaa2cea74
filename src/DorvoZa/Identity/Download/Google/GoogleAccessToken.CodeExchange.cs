using System.Net.Http;
using System.Text.Json.Nodes;
using DorvoZa.Identity.Ui;

namespace DorvoZa.Identity.Download.Google;

internal static partial class GoogleAccessToken
{
    /// <summary>
    /// Google のトークンエンドポイント。環境変数 <c>DORVOZA_GOOGLE_TOKEN_URL</c> で差し替えられる
    /// （クライアント ID は <c>DORVOZA_GOOGLE_CLIENT_ID</c>）。
    /// </summary>
    private static string TokenEndpoint =>
        Environment.GetEnvironmentVariable("DORVOZA_GOOGLE_TOKEN_URL") is { Length: > 0 } url
            ? url
            : "https://oauth2.googleapis.com/token";

    private static readonly HttpClient Http = new();

    /// <summary>
    /// 認証URLから code / state / code_verifier を読み取り、トークンエンドポイントで
    /// アクセストークンへ交換して <c>authentication-tokens/{cmdName}.json</c> に保存する。
    /// </summary>
    /// <exception cref="GoogleAuthenticationUrlException">認証URLにパラメータが欠けている場合。</exception>
    /// <exception cref="HttpRequestException">トークンエンドポイントが失敗を返した場合。</exception>
    public static async Task HandleAuthenticationCodeAsync(string cmdName, string spreadsheetPageId, string authenticationUrl)
    {
        var parameters = ReadAuthenticationUrl(authenticationUrl);

        using var response = await Http.PostAsync(TokenEndpoint, new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["grant_type"] = "authorization_code",
            ["code"] = Uri.UnescapeDataString(parameters.Code),
            ["code_verifier"] = Uri.UnescapeDataString(parameters.CodeVerifier),
            ["redirect_uri"] = authenticationUrl.Split('?')[0],
            ["client_id"] = Environment.GetEnvironmentVariable("DORVOZA_GOOGLE_CLIENT_ID") ?? string.Empty,
        })).ConfigureAwait(false);
        response.EnsureSuccessStatusCode();

        var token = JsonNode.Parse(await response.Content.ReadAsStringAsync().ConfigureAwait(false))!.AsObject();
        token["spreadsheetPageId"] = spreadsheetPageId;
        token["state"] = Uri.UnescapeDataString(parameters.State);
        token["obtainedAt"] = DateTimeOffset.UtcNow.ToString("O");

        var directory = Path.Combine(UiSettings.GetOutDir(), "authentication-tokens");
        Directory.CreateDirectory(directory);
        await File.WriteAllTextAsync(Path.Combine(directory, cmdName + ".json"), token.ToJsonString()).ConfigureAwait(false);
    }
}

/// <summary>認証サーバー（GAS Web アプリ）の URL の形。</summary>
internal static class GoogleAuthenticationFormat
{
    public const string AuthenticationServerUrlPattern = @"^https://script\.google\.com/macros/s/[\w-]+/exec";

    public const string RefreshTokenUpdateUrlPattern = @"^https://script\.google\.com/macros/s/[\w-]+/exec";
}

/// <summary>受信した認証URLから code / state / code_verifier を読み取れない。</summary>
internal sealed class GoogleAuthenticationUrlException(string message) : Exception(message);
