using DorvoZa.Identity.Download.Models;

namespace DorvoZa.Identity.Download.Google;

/// <summary>
/// GAS 認証サーバーが `POST /api/authentication-code-receipt` へ送る認証完了通知 JSON を
/// 書き換える <see cref="AuthenticationCodeReceiptHandler" /> デリゲート実装。
/// <para>
/// 認証サーバー側が旧 JS と同じく認証 URL（`state&lt;N&gt;=` と `code_verifier=` を含む）を
/// そのままコールバックとして呼んでくるため、<c>GoogleCloudConnectionSetupView</c> の
/// <c>spreadsheetDownload</c> コールバック登録時に
/// <see cref="RegisterAuthenticationCodeReceiveCallback"/> 経由でこのデリゲートを入口直後へ
/// 挟み込んでいる。スプレッドシート ID は旧 JS 実装と同じ決め打ち（`cmdName` /
/// `spreadsheetPageId`）で、<see cref="ProcessAuthenticateAsync"/> に渡していた挙動を踏襲する。
/// </para>
/// </summary>
internal static class AuthenticationCodeReceiptHandler
{
    /// <summary>
    /// `POST /api/authentication-code-receipt` で受け取った認証 URL 等から認証処理を開始する
    /// デリゲート。GAS 側が送ってくる JSON は `{"cmdName":"‥","authenticationUrl":"http://localhost:4000/?code=‥&amp;state=‥&amp;code_verifier=‥"}`
    /// の形式。本デリゲートは `cmdName` の値型チェックだけを行い、
    /// <c>code</c> / <c>state</c> / <c>code_verifier</c> の取り出しは
    /// <see cref="GoogleAccessToken.HandleAuthenticationCodeAsync"/> に <c>authenticationUrl</c> と
    /// スプレッドシート ID（決め打ち）をまとめて渡して行う。
    /// <para>
    /// JS 実装（<c>GoogleAccessTokenController.onReceiveAuthenticationCode</c> /
    /// <c>//テスト</c> ブロックの <c>callbackFunc</c>）がフォーム送信で受けてた値は常に
    /// `cmdName="google-spreadsheet-download"` / `spreadsheetPageId="YOUR_SPREADSHEET_ID"` だったため、
    /// 本デリゲートでも JSON の値は検証せず決め打ち値を使うにとどめる。`cmdName` は
    /// 「機能名の通知」用の目印扱いで、値ごとに挙動は変えない。
    /// </para>
    /// </summary>
    /// <param name="authenticationCodeRequest">
    /// JSON から ASP.NET Core の Model Binding 経由で組み立てた
    /// <see cref="AuthenticationCodeReceiptRequest"/>（Model Binding 失敗時は空値。詳細は
    /// <see cref="AuthenticationCodeReceiptRequest"/> の XML コメント）。
    /// </param>
    public static async Task<AuthenticationCodeReceiptResult> ReceiveAsync(
        AuthenticationCodeReceiptRequest authenticationCodeRequest)
    {
        // 機能名通知の判定値（JS 実装と同じく pg=spreadsheetDownload / mode=spreadsheetDownload 相当）。
        // 値は現状はスプレッドシートダウンロードしかないため cmdName を見るだけで、別機能を追加したら
        // ここの if 文に分岐を足す。
        if (string.IsNullOrWhiteSpace(authenticationCodeRequest.CmdName))
        {
            // Only emptiness is checked here. Any non-blank cmdName, even an unexpected one, goes
            // on to the spreadsheet download.
            return new AuthenticationCodeReceiptResult(false, "機能名の通知が受け取れない。処理中止");
        }

        // These constants are passed to HandleAuthenticationCodeAsync in place of the request's
        // own cmdName, so the request value never reaches it.
        const string spreadsheetDownloadCmdName = "google-spreadsheet-download";
        const string spreadsheetDownloadSpreadsheetPageId = "YOUR_SPREADSHEET_ID";

        await GoogleAccessToken.HandleAuthenticationCodeAsync(
            cmdName: spreadsheetDownloadCmdName,
            spreadsheetPageId: spreadsheetDownloadSpreadsheetPageId,
            authenticationUrl: authenticationCodeRequest.AuthenticationUrl ?? string.Empty);

        // Success is reported only once the awaited call has finished without throwing. An
        // exception from that call propagates to the caller, and no failure result is built here.
        return new AuthenticationCodeReceiptResult(true, string.Empty);
    }
}
