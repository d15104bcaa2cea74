namespace DorvoZa.Identity.Download.Models;

/// <summary>
/// `POST /api/authentication-code-receipt` の JSON 本文
/// （`{"cmdName":"‥","authenticationUrl":"http://localhost:4000/?code=‥&amp;state=‥&amp;code_verifier=‥"}`）。
/// 項目が無い場合は <c>null</c> のまま渡る。
/// </summary>
internal sealed class AuthenticationCodeReceiptRequest
{
    public string? CmdName { get; set; }

    public string? AuthenticationUrl { get; set; }
}

/// <summary>認証コード受信の結果（成否と、失敗時のメッセージ）。</summary>
internal sealed record AuthenticationCodeReceiptResult(bool IsSuccess, string Message);
