using System.Collections.Concurrent;
using System.Security.Cryptography;

namespace DorvoZa.Identity.Auth;

/// <summary>
/// CSRF 対策トークンと PKCE Verifier を Google 認証往復あいだ保持する一時ストア。
/// </summary>
/// <remarks>
/// <para>
/// 旧 DorvoZa は <c>@storage/google-csrf-token.json</c> と
/// <c>google-code-verifier.json</c> という一時ファイルを権限 0600 で書き、起動をまたいで保持していた。
/// ローカルサーバー一体型では往復は常に 1 プロセス内に閉じるため、
/// メモリ上の辞書に <c>セッションID → (CSRFトークン, 有効期限)</c> を保持する。
/// </para>
/// <para>
/// セッションは ASP.NET Core が発行する Cookie（<c>dorvoza_auth_session</c>、<c>HttpOnly</c>・<c>SameSite=Lax</c>）と
/// 紐づける。これにより旧・ローカル API サーバー（<c>cookieSession</c>）が担っていたセッション管理を
/// 本アプリの認証サーバー内に閉じ込める。
/// </para>
/// <para>PKCE Verifier は <see cref="Download.Services.ServiceAccountTokenService"/> と同じ
/// <see cref="ConcurrentDictionary{TKey,TValue}"/> パターンで短時間保持する。</para>
/// </remarks>
internal sealed class CsrfTokenService : IDisposable
{
    /// <summary>認証セッション Cookie の名前（旧 API サーバーと同一、既存クライアント互換）。</summary>
    public const string SessionCookieName = "dorvoza_auth_session";

    /// <summary>CSRF トークンの長さ（バイト、hex で 64 文字、旧 API と同一）。</summary>
    private const int CsrfTokenByteLength = 32;

    /// <summary>CSRF トークン・Verifier の有効期限（旧 API の <c>TOKEN_TTL_MS</c> = 10 分と同一）。</summary>
    private static readonly TimeSpan TokenTtl = TimeSpan.FromMinutes(10);

    /// <summary>古いエントリを掃除するポーリング間隔（旧 API と同一の 60 秒）。</summary>
    private static readonly TimeSpan CleanupInterval = TimeSpan.FromSeconds(60);

    /// <summary>
    /// Keys are the hex session ids from RandomHex, which are lowercase ASCII, so the default
    /// comparer matches them the same way the ordinal comparer used for verifiers does.
    /// </summary>
    private readonly ConcurrentDictionary<string, SessionEntry> _sessions = new();
    private readonly ConcurrentDictionary<string, VerifierEntry> _verifiers = new(StringComparer.Ordinal);
    private readonly Timer _cleanupTimer;

    public CsrfTokenService()
    {
        // The timer's first run is one interval after construction. Between sweeps, expired
        // entries are still rejected on read because both lookups recheck ExpiresAt.
        _cleanupTimer = new Timer(_ => Cleanup(), state: null, CleanupInterval, CleanupInterval);
    }

    /// <summary>
    /// 新しい認証セッションを発行し、セッションID と CSRF トークンの組を返す。
    /// 旧 API の <c>GET /api/csrf-token</c>（<c>generateToken()</c>）に相当する。
    /// </summary>
    public AuthSession CreateSession()
    {
        // The session id and the token are drawn separately, so knowing the cookie value does not
        // reveal the token. Each is 32 bytes, which gives 64 lowercase hex characters.
        var sessionId = RandomHex(CsrfTokenByteLength);
        var csrfToken = RandomHex(CsrfTokenByteLength);
        // A colliding id would overwrite the earlier entry without any check. With 256 random bits
        // this is treated as not happening.
        _sessions[sessionId] = new SessionEntry(csrfToken, DateTimeOffset.UtcNow.Add(TokenTtl));
        return new AuthSession(sessionId, csrfToken);
    }

    /// <summary>
    /// 拡張機能等が提示した CSRF トークンを検証する。
    /// 照合一致・未失効なら <c>true</c>。旧 API の <c>verifyCsrfToken(token, sessionId)</c> に相当する。
    /// 最初一致したらトークンは使い切り失効する（同一トークンでの再送を防ぐ）。
    /// </summary>
    public bool VerifyCsrfToken(string? sessionId, string? token)
    {
        if (string.IsNullOrEmpty(sessionId) || string.IsNullOrEmpty(token))
        {
            return false;
        }

        if (!_sessions.TryGetValue(sessionId, out var entry))
        {
            return false;
        }

        // The expiry check comes before the token comparison, so an expired session is removed
        // even when the supplied token is wrong.
        if (DateTimeOffset.UtcNow >= entry.ExpiresAt)
        {
            _sessions.TryRemove(sessionId, out _);
            return false;
        }

        // A mismatch leaves the entry in place, so a wrong guess does not use up the session. The
        // real token stays valid until it matches or expires.
        if (!string.Equals(entry.CsrfToken, token, StringComparison.Ordinal))
        {
            return false;
        }

        // トークンは使い切り失効させる
        _sessions.TryRemove(sessionId, out _);
        return true;
    }

    /// <summary>
    /// PKCE フロー用の code_verifier（43〜128 文字の base64url）を生成する。
    /// 旧 <c>PkceAuthService.generateCodeVerifier</c> と同じく 32 ランダムバイトの
    /// base64url エンコードを用いる。
    /// </summary>
    public static string GenerateCodeVerifier()
    {
        Span<byte> random = stackalloc byte[32];
        RandomNumberGenerator.Fill(random);
        return Base64UrlEncode(random);
    }

    /// <summary>
    /// Google 認証往復向けに code_verifier を一時保持し、紐づくセッションID を返す。
    /// </summary>
    public string StoreCodeVerifier(string codeVerifier)
    {
        var sessionId = RandomHex(CsrfTokenByteLength);
        _verifiers[sessionId] = new VerifierEntry(codeVerifier, DateTimeOffset.UtcNow.Add(TokenTtl));
        return sessionId;
    }

    /// <summary>
    /// 保持している code_verifier を取り出し、取り出した時点でストアから消去する。
    /// 有効期限切れ・未登録なら <c>null</c>。
    /// </summary>
    public string? TakeCodeVerifier(string sessionId)
    {
        // The entry is removed before the expiry test. An expired verifier is therefore dropped as
        // well, and a second call for the same id always returns null.
        if (_verifiers.TryRemove(sessionId, out var entry) && DateTimeOffset.UtcNow < entry.ExpiresAt)
        {
            return entry.CodeVerifier;
        }

        return null;
    }

    /// <summary>暗号論的に安全な乱数を生成し hex 文字列で返す。</summary>
    private static string RandomHex(int byteLength)
    {
        Span<byte> bytes = stackalloc byte[byteLength];
        RandomNumberGenerator.Fill(bytes);
        return Convert.ToHexStringLower(bytes);
    }

    /// <summary>バイト列を base64url（パディング無し、URL セーフ）で符号化する（RFC 4648 §5）。</summary>
    private static string Base64UrlEncode(ReadOnlySpan<byte> bytes)
    {
        // Thirty-two bytes encode to 44 Base64 characters ending in one '='. Trimming that padding
        // gives a 43-character verifier, which is the minimum length the summary states.
        return Convert.ToBase64String(bytes)
            .TrimEnd('=')
            .Replace('+', '-')
            .Replace('/', '_');
    }

    /// <summary>失効済みエントリを掃除する（旧 API の <c>cleanupExpiredTokens</c> / 60 秒間隔に相当）。</summary>
    private void Cleanup()
    {
        var now = DateTimeOffset.UtcNow;
        // Removing entries while iterating is allowed on a ConcurrentDictionary. The enumeration
        // does not throw, although it may miss entries added during the sweep.
        foreach (var (sessionId, entry) in _sessions)
        {
            if (now >= entry.ExpiresAt)
            {
                _sessions.TryRemove(sessionId, out _);
            }
        }

        foreach (var (sessionId, entry) in _verifiers)
        {
            if (now >= entry.ExpiresAt)
            {
                _verifiers.TryRemove(sessionId, out _);
            }
        }
    }

    public void Dispose()
    {
        _cleanupTimer.Dispose();
    }

    private readonly record struct SessionEntry(string CsrfToken, DateTimeOffset ExpiresAt);

    private readonly record struct VerifierEntry(string CodeVerifier, DateTimeOffset ExpiresAt);
}

/// <summary>
/// CSRF トークンを発行したセッションを表す値。
/// <see cref="CsrfTokenService.SessionCookieName"/> Cookie に <see cref="SessionId"/> を載せることで
/// 往復をまたいでトークンと紐づける。
/// </summary>
/// <param name="SessionId">Cookie に格納するセッションID（<c>HttpOnly</c>・<c>SameSite=Lax</c>）。</param>
/// <param name="CsrfToken">拡張機能等が認証開始時に提示するトークン。</param>
internal readonly record struct AuthSession(string SessionId, string CsrfToken);
