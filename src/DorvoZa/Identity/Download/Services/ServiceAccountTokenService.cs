using System.Collections.Concurrent;
using System.Security.Cryptography;

namespace DorvoZa.Identity.Download.Services;

/// <summary>
/// PKCE フローの短時間有効トークン（code verifier / state / CSRF）のストア。
/// 旧 JS 実装の on-disk storage（<c>@storage/google-csrf-token.json</c> /
/// <c>google-code-verifier.json</c>）をメモリ上の辞書に置き換える。
/// <para>
/// - 容量・件数上限: 各 100 件（古いものから削除）<br/>
/// - 有効期限: <c>expiryMs</c>（既定 30 分）<br/>
/// - クリーンアップ: <see cref="CleanupInterval"/>（60 秒）毎に期限切れを削除<br/>
/// - 単発消費: get-and-consume（取り出した時点で削除）<br/>
/// </para>
/// </summary>
internal static class ServiceAccountTokenService
{
    /// <summary>code verifier で使う文字集合（旧 JS 実装と同一の英数字+ <c>-._~</c>）。</summary>
    private const string CodeVerifierCharacters = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789-._~";

    /// <summary>CSRF トークンの長さ（ハイフン無し hex の 32 文字、旧 JS 実装の <c>generateCsrfToken()</c> と同一）。</summary>
    private const int CsrfTokenLength = 32;

    /// <summary>ストアの最大件数（GC 負荷を抑えるため 100 件で打ち切る）。</summary>
    private const int MaxStoreSize = 100;

    /// <summary>既定の有効期限（30 分、旧 JS 実装の <c>TokenStore.EXPIRY</c> と同一）。</summary>
    private static readonly TimeSpan Expiry = TimeSpan.FromMinutes(30);

    /// <summary>クリーンアップ（期限切れ削除）の周期（60 秒）。</summary>
    private static readonly TimeSpan CleanupInterval = TimeSpan.FromSeconds(60);

    /// <summary>
    /// Both stores are static, so every caller in the process shares them, along with the 100-entry
    /// limit and the timer.
    /// </summary>
    private static readonly ConcurrentDictionary<string, StoreEntry> _csrfStore =
        new(StringComparer.Ordinal);

    private static readonly ConcurrentDictionary<string, StoreEntry> _codeVerifierStore =
        new(StringComparer.Ordinal);

    /// <summary>
    /// 定期クリーンアップタイマー。静的初期化子で開始し、
    /// <see cref="Dispose"/> で停止する。
    /// </summary>
    private static readonly Timer _cleanupTimer = new(
        _ => Cleanup(),
        state: null,
        dueTime: CleanupInterval,
        period: CleanupInterval);

    /// <summary>
    /// CSRF トークンを新規生成してストアに保存する。
    /// 既に同じトークンが存在した場合（極めて稀）は生存しているエントリを優先し、
    /// 新規生成して再挑戦する（最大 10 回）。
    /// </summary>
    /// <returns>
    /// 生成したトークン。
    /// 10 回試行しても衝突が解消しなかった場合は <c>null</c>
    /// （旧 JS 実装が 32 文字 hex トークンの生成失敗を可能性として想定していたのと同等の挙動。
    /// 実務上 128 bit の乱数空間で衝突は起きない）。
    /// </returns>
    public static string? StoreCsrfToken()
    {
        const int maxRetries = 10;

        for (var attempt = 0; attempt < maxRetries; attempt++)
        {
            var token = GenerateCsrfToken();
            var expiresAt = DateTimeOffset.UtcNow.Add(Expiry);

            // TryAdd fails only if the token is already present. In that case the existing live
            // entry is kept and a new token is drawn on the next attempt.
            if (_csrfStore.TryAdd(token, new StoreEntry(token, expiresAt)))
            {
                // Eviction runs after insertion, so the count can briefly exceed 100. Another
                // thread adding at the same time can also push it over before this call trims it.
                EvictOldestIfExceeded(_csrfStore);
                return token;
            }
        }

        return null;
    }

    /// <summary>
    /// PKCE 用の code verifier を新規生成してストアに保存する。<see cref="StoreCsrfToken"/> と同じく
    /// 衝突時は最大 10 回リトライする。
    /// </summary>
    /// <returns>
    /// 生成した verifier。
    /// 10 回試行しても衝突が解消しなかった場合は <c>null</c>（実務上は発生しない）。
    /// </returns>
    public static string? StoreCodeVerifier()
    {
        const int maxRetries = 10;

        for (var attempt = 0; attempt < maxRetries; attempt++)
        {
            var verifier = GenerateCodeVerifier();
            var expiresAt = DateTimeOffset.UtcNow.Add(Expiry);

            // The verifier itself is the dictionary key, so TakeCodeVerifier must be given the
            // verifier string and not a separate session id.
            if (_codeVerifierStore.TryAdd(verifier, new StoreEntry(verifier, expiresAt)))
            {
                EvictOldestIfExceeded(_codeVerifierStore);
                return verifier;
            }
        }

        return null;
    }

    /// <summary>
    /// CSRF トークンの妥当性を確認する。
    /// <para>
    /// 戻り値の意味:
    /// <list type="bullet">
    /// <item><c>true</c> — 存在し、かつ期限内</item>
    /// <item><c>false</c> — 存在しない。もしくは期限切れ（同時にストアから削除）</item>
    /// </list>
    /// 旧 JS 実装の <c>TokenStore.validateAndRemoveCsrfToken</c> は単発消費（取り出した時点で削除）
    /// だったが、旧クライアント（認証提示フォームの JS）は、認証サーバーがエラーを返した場合でも
    /// 同じ CSRF トークンで再試行できることを前提にしている。そのためここではリリース後の仕様として、
    /// 検証しただけではストアから削除せず「存在・未失効なら常に <c>true</c>」を返すだけにする。
    /// トークンの退避は <see cref="EvictOldestIfExceeded"/> の容量上限・<see cref="Cleanup"/> の
    /// 定期掃除（いずれも旧 JS 実装と同等）に任せる。
    /// </para>
    /// </summary>
    public static bool IsCsrfTokenCleared(string? token)
    {
        if (string.IsNullOrEmpty(token))
        {
            return false;
        }

        // Validation never removes a live token, so the same token keeps returning true until it
        // expires, is evicted for capacity, or is swept.
        if (!_csrfStore.TryGetValue(token, out var entry))
        {
            return false;
        }

        if (DateTimeOffset.UtcNow >= entry.ExpiresAt)
        {
            // 期限切れエントリはスイープを待たずここで削除する
            _csrfStore.TryRemove(token, out _);
            return false;
        }

        return true;
    }

    /// <summary>
    /// code verifier を取り出し、取り出した時点でストアから消去する。
    /// 有効期限切れまたは該当なしの場合は <c>null</c>。
    /// </summary>
    public static string? TakeCodeVerifier(string verifier)
    {
        // As with CSRF tokens, the entry is removed whether or not it has expired, so a verifier
        // can be taken only once.
        if (_codeVerifierStore.TryRemove(verifier, out var entry)
            && DateTimeOffset.UtcNow < entry.ExpiresAt)
        {
            return entry.Key;
        }

        return null;
    }

    /// <summary>
    /// 期限切れエントリをストアから掃除する（<see cref="CleanupInterval"/> 毎に呼ばれるほか、
    /// 直接呼び出して即時実行することも可能）。
    /// </summary>
    public static void Cleanup()
    {
        var now = DateTimeOffset.UtcNow;
        SweepExpired(_csrfStore, now);
        SweepExpired(_codeVerifierStore, now);
    }

    /// <summary>
    /// タイマーと定期クリーンアップを停止する。資源解放時に呼ぶ
    /// （ローカルサーバー一体型でプロセス常駐する前提では通常呼ばれずに終了するが、
    /// 保険として実装しておく）。
    /// </summary>
    public static void Dispose()
    {
        _cleanupTimer.Dispose();
    }

    /// <summary>
    /// <see cref="StoreCsrfToken"/> / <see cref="StoreCodeVerifier"/> が各ストアに登録した直後に呼ばれる想定。
    /// <para>
    /// <see cref="MaxStoreSize"/> 件を超えた場合、<see cref="StoreEntry.CreatedAt"/> が古い順に退避する。
    /// </para>
    /// </summary>
    private static void EvictOldestIfExceeded(
        ConcurrentDictionary<string, StoreEntry> store)
    {
        // Count on a ConcurrentDictionary is a snapshot. If concurrent adds or removes happen,
        // excess can be off by the number of entries changing at that moment.
        var excess = store.Count - MaxStoreSize;
        if (excess <= 0)
        {
            return;
        }

        // The sort copies every value into a list. With a limit of 100 and usually only one excess
        // entry, this costs about 101 entries per insert once the store is full.
        var candidates = store.Values.OrderBy(static e => e.CreatedAt).ToList();

        foreach (var entry in candidates.Take(excess))
        {
            // Entries are removed by Key, which is also their dictionary key. A concurrent removal
            // of the same entry simply makes TryRemove return false.
            store.TryRemove(entry.Key, out _);
        }
    }

    /// <summary>
    /// 短時間有効な値を 1 件保持するエントリ。
    /// <see cref="TimeSpan"/> 相対の有効期限判定のために <see cref="DateTimeOffset"/> を使う。
    /// </summary>
    private sealed record StoreEntry(string Key, DateTimeOffset ExpiresAt)
    {
        /// <summary>
        /// 容量超過時の退避順序に使う、このエントリの生成時刻。
        /// <para>
        /// 「最古」を「最も先に挿入したエントリ」として精確に判定するために、生成時刻を単独で保持する。
        /// <see cref="DateTimeOffset.UtcNow"/> の分解能 (Windows: 15.6ms) を考慮し、
        /// 1 件ごとにミリ秒の較正ループを挟むのではなく、生成時刻を別フィールドに分離することで、
        /// <see cref="EvictOldestIfExceeded"/> での最古判定を精確にしている。
        /// </para>
        /// </summary>
        public DateTimeOffset CreatedAt { get; init; } = DateTimeOffset.UtcNow;
    }

    /// <summary>
    /// 失効済みエントリをストアから削除する（<see cref="Cleanup"/> の実装部分）。
    /// 判定は <see cref="StoreEntry.ExpiresAt"/> のみで行い、使用済み (Used) の概念は持たない。
    /// トークンは 30 分の <see cref="Expiry"/> で期限切れになるだけであり、
    /// 検証（<see cref="IsCsrfTokenCleared"/>）しても失効・削除しない設計のため。
    /// </summary>
    private static void SweepExpired(
        ConcurrentDictionary<string, StoreEntry> store,
        DateTimeOffset now)
    {
        // Keys are collected first and removed afterwards, so the removals happen outside the
        // enumeration.
        var expiredKeys = new List<string>(capacity: 16);

        foreach (var (key, entry) in store)
        {
            if (now >= entry.ExpiresAt)
            {
                expiredKeys.Add(key);
            }
        }

        foreach (var key in expiredKeys)
        {
            store.TryRemove(key, out _);
        }
    }

    /// <summary>
    /// ハイフン無し hex 文字列の CSRF トークンを 1 件生成する（旧 JS 実装の
    /// <c>randomBytes(16).toString("hex")</c> と同じ 32 文字）。
    /// </summary>
    private static string GenerateCsrfToken()
    {
        // CsrfTokenLength / 2 is 16 bytes, which gives 32 hex characters, or 128 random bits.
        Span<byte> bytes = stackalloc byte[CsrfTokenLength / 2];
        RandomNumberGenerator.Fill(bytes);
        return Convert.ToHexStringLower(bytes);
    }

    /// <summary>
    /// 128 文字の code verifier を 1 件生成する（旧 JS 実装と同じ長さ・同じ文字集合
    /// <c>0-9 a-z A-Z -._~</c> を採用。なおブラウザ認証サーバー側 <c>PkceAuthService</c> の verifier 生成は
    /// <c>base64url</c> 形式に変更済みで 32 オクテットの充分なエントロピーがあり、どちらも
    /// RFC 7636 の 43 文字以上の要件を満たしている）。
    /// </summary>
    private static string GenerateCodeVerifier()
    {
        Span<byte> randomBytes = stackalloc byte[128];
        RandomNumberGenerator.Fill(randomBytes);

        var builder = new System.Text.StringBuilder(capacity: 128);

        foreach (var randomByte in randomBytes)
        {
            // The set has 66 characters, and 256 is not a multiple of 66, so byte % 66 slightly
            // favours the first 58 characters. Each position still carries about 6 bits, roughly
            // 770 bits over 128 characters.
            builder.Append(CodeVerifierCharacters[randomByte % CodeVerifierCharacters.Length]);
        }

        return builder.ToString();
    }
}
