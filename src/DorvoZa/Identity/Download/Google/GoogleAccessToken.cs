using System.Security.Cryptography;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace DorvoZa.Identity.Download.Google;

/// <summary>
/// 認証（PKCE フロー）と Google アクセストークンの取得/更新および、
/// スプレッドシート ID・スプレッドシート名の取得処理を提供する。
/// <para>
/// 旧 JS 実装（<c>google-download/src/js/main/controller/GoogleAccessTokenController.js</c>）は
/// Electron の <c>BrowserWindow</c> で表示する認証サーバーページ内のフォーム送信をフックして
/// `code` / `state` / `code_verifier` を抜き取っていた。本実装では認証サーバー側が
/// `POST /api/authentication-code-receipt` へ JSON で code を送ってくる仕様に合わせ、
/// `GoogleCloudConnectionSetupView`（Avalonia）が
/// <c>GoogleBootstrap.AuthenticationCodeReceiptHandler</c> に直接渡す。
/// Google Cloud 接続ユーザーごとの認証設定（既定認証サーバー URL など）は
/// <c>authentication/google-cloud-connection/{userId}.json</c>、認証トークン情報は
/// <c>authentication-tokens/</c> へ永続化する。
/// </para>
/// </summary>
internal static partial class GoogleAccessToken
{
    /// <summary>
    /// 認証開始時のサンプル: <c>https://script.google.com/macros/s/AKfycb.../exec</c>。
    /// </summary>
    private static readonly Regex AuthenticationServerUrlRegex =
        new(GoogleAuthenticationFormat.AuthenticationServerUrlPattern);

    /// <summary>
    /// ブロック化対策のリフレッシュトークン差し替えエンドポイントの URL サンプル。
    /// </summary>
    private static readonly Regex RefreshTokenUpdateUrlRegex =
        new(GoogleAuthenticationFormat.RefreshTokenUpdateUrlPattern);

    /// <summary>
    /// PKCE + code verifier を使う認証URL サンプルのクエリパラメータの有無。
    /// <para>
    /// 例: <c>https://www.google.com/.../?code=...&amp;state=...
    /// &amp;code_verifier=preview</c>
    /// </para>
    /// </summary>
    private static readonly Regex CodeParameterRegex = new(@"[?&]code=(?<Code>[^&]+)");

    /// <summary>
    /// <paramref name="authenticationUrl"/> の <c>code=</c> パラメータを抜き出す正規表現。
    /// `(?&lt;Code&gt;...) ` の名前付きグループと JS 実装の <c>result.groups.Code</c> に相当。
    /// </summary>
    private static readonly Regex CodeParameterGroupRegex = new(@"code=(?<Code>([^&]+))");

    /// <summary>
    /// <c>state&lt;N&gt;=</c> パラメータを抜き出す正規表現。
    /// 認証サーバー側が <c>state</c> / <c>state1</c> / <c>state2</c> / ... と末尾の番号付きで
    /// 複数渡してくる場合があるため別正規表現にしている（旧 JS 実装と同じ）。
    /// </summary>
    private static readonly Regex StateParameterGroupRegex = new(@"state(\d*\=)(?<State>([^&]+))");

    /// <summary>
    /// <c>code_verifier=</c> パラメータを抜き出す正規表現。
    /// </summary>
    private static readonly Regex CodeVerifierParameterGroupRegex =
        new(@"code_verifier=(?<CodeVerifier>([^&]+))");

    /// <summary>
    /// <paramref name="authenticationUrl"/> から認証に使う各パラメータを読み取る。
    /// <para>認証サーバー側のリダイレクト URL には <c>state&lt;N&gt;</c>（および
    /// <c>code_verifier</c>）が必要なため、いずれかが欠けている場合は
    /// <see cref="GoogleAuthenticationUrlException"/> を投げる。</para>
    /// </summary>
    /// <param name="authenticationUrl">受信した認証URL全体。</param>
    /// <returns>
    /// <c>cmdName</c> / <c>spreadsheetPageId</c> は旧実装と同じ常固定値を返す決め打ち。
    /// <c>code</c> / <c>state</c> / <c>codeVerifier</c> は URL から抜き出した値。
    /// </returns>
    /// <exception cref="GoogleAuthenticationUrlException">
    /// <c>code</c> / <c>state</c> / <c>code_verifier</c> のいずれかが URL から取り出せなかった場合。
    /// </exception>
    private static AuthenticationUrlParameters ReadAuthenticationUrl(string authenticationUrl)
    {
        // A failed Match yields an empty group value, not an exception, so a missing parameter
        // falls through to the emptiness check below.
        var code = CodeParameterGroupRegex.Match(authenticationUrl).Groups["Code"].Value;
        // The pattern accepts state, state1, state2 and so on, and only the first match in the URL
        // is used.
        var state = StateParameterGroupRegex.Match(authenticationUrl).Groups["State"].Value;
        // The Code pattern in the line above would also match inside code_verifier=. Whichever of
        // the two comes first in the URL supplies the code value.
        var codeVerifier = CodeVerifierParameterGroupRegex.Match(authenticationUrl).Groups["CodeVerifier"].Value;

        // A whitespace-only value counts as missing, so every failure to read the URL surfaces as
        // the same exception.
        if (string.IsNullOrWhiteSpace(code)
            || string.IsNullOrWhiteSpace(state)
            || string.IsNullOrWhiteSpace(codeVerifier))
        {
            throw new GoogleAuthenticationUrlException("認証URL情報が正しくありません");
        }

        // CmdName and SpreadsheetPageId are constants, and only the three URL values depend on the
        // input.
        return new AuthenticationUrlParameters(
            CmdName: "google-spreadsheet-download",
            SpreadsheetPageId: "YOUR_SPREADSHEET_ID",
            Code: code,
            State: state,
            CodeVerifier: codeVerifier);
    }

    /// <summary>
    /// 認証URLから読み取った取り出し結果。<see cref="HandleAuthenticationCodeAsync"/> の
    /// 戻り値と <see cref="ReadAuthenticationUrl"/> の戻り値の共有オブジェクト。
    /// </summary>
    private readonly record struct AuthenticationUrlParameters(
        string CmdName,
        string SpreadsheetPageId,
        string Code,
        string State,
        string CodeVerifier);
}
