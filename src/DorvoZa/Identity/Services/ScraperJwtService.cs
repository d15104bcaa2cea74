using System.Diagnostics;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.Identity.Services;

/// <summary>
/// Mints DorvoZa.Identity-signed JWTs for the scraper's subscription-status fetcher. The admin
/// worker drives registry-luamod-cache enumeration on behalf of a Discord user, so each call needs
/// a (steam_id, discord_id) pair bound to that user's /api/profile response -- we sign the JWT in
/// identity itself rather than calling /api/internal/sessions/exchange-steam-ticket so we can pick
/// the discord_id and don't have to manage Steam-OpenID state on behalf of Discord-OAuth users.
///
/// Scope is restricted to "scraper" so a leaked JWT can't be replayed against any other endpoint.
/// The signing key is DorvoZa.Identity's Jwt:SigningKey, which the scraper already validates against
/// for every other payload.
/// </summary>
public sealed class ScraperJwtService
{
    public const string Scope = "scraper";
    /// <summary>
    /// Tokens are short-lived because they live in process memory only. The scraper re-mints when
    /// the cached one is within RE_MINT_MARGIN of expiry, so a longer ttl just amortizes the
    /// signing op without any other effect.
    /// </summary>
    public static readonly TimeSpan DefaultLifetime = TimeSpan.FromMinutes(55);
    private readonly ILogger<ScraperJwtService> _logger;
    private readonly SigningCredentials _signingCredentials;
    private readonly JwtSecurityTokenHandler _tokenHandler = new();

    public ScraperJwtService(IOptions<JwtOptions> options, ILogger<ScraperJwtService> logger)
    {
        _logger = logger;
        JwtOptions opts = options.Value;
        string? raw = opts.SigningKey;
        if (string.IsNullOrWhiteSpace(raw))
        {
            throw new InvalidOperationException(
                "Jwt:SigningKey is required. Refusing to register ScraperJwtService with an " +
                "empty key -- self-issued tokens would all share an empty HMAC key.");
        }
        // The limit counts UTF-8 bytes, not characters, because HMAC-SHA256 sees the encoded
        // bytes; a 16-character key of two-byte characters passes at 32 bytes.
        if (Encoding.UTF8.GetBytes(raw).Length < 32)
        {
            throw new InvalidOperationException(
                $"Jwt:SigningKey must be at least 32 bytes (got {Encoding.UTF8.GetBytes(raw).Length}).");
        }
        // The same byte encoding checked above becomes the key, so validators must derive it from
        // the configuration string the same way.
        SymmetricSecurityKey key = new(Encoding.UTF8.GetBytes(raw));
        _signingCredentials = new SigningCredentials(key, SecurityAlgorithms.HmacSha256);
    }

    /// <summary>
    /// Mint a token asserting "the holder may act as Discord user <paramref name="discordId"/> with
    /// Steam identity <paramref name="steamId"/>, but only for the scraper's
    /// subscription-status fetch". Returns the token string and its expiry in unix seconds.
    /// </summary>
    public (string Token, long ExpiresAt) Mint(long steamId, string discordId,
        TimeSpan? lifetime = null)
    {
        // Zero and negative values are rejected; any positive long passes, with no further Steam64
        // range check.
        if (steamId <= 0)
        {
            throw new ArgumentException("steamId must be a positive Steam64 id.", nameof(steamId));
        }
        if (string.IsNullOrWhiteSpace(discordId))
        {
            throw new ArgumentException("discordId must be non-empty.", nameof(discordId));
        }

        DateTime now = DateTime.UtcNow;
        // A caller-supplied lifetime replaces the default outright, with no range check here, so a
        // zero or negative lifetime gives an already-expired token.
        DateTime expiresAt = now + (lifetime ?? DefaultLifetime);
        List<Claim> claims =
        [
            new Claim(TokenClaimTypes.Scope, Scope),
            // Both sub and steam_id are populated so the existing
            // /api/profile/subscription-status endpoint (which reads steam_id) works without
            // a scraper path divergence; sub is set because every other JWT-consumer in
            // DorvoZa.Identity reads it via identity scopes / external API gateways.
            new Claim(TokenClaimTypes.Id, steamId.ToString()),
            new Claim(ClaimTypes.NameIdentifier, steamId.ToString()),
            new Claim(TokenClaimTypes.SteamId, steamId.ToString()),
            new Claim(TokenClaimTypes.DiscordId, discordId),
            new Claim(TokenClaimTypes.ResourceAccess, "null"),
            new Claim(TokenClaimTypes.Jti, Guid.NewGuid().ToString("N"))
        ];

        JwtSecurityToken token = new(
            claims: claims,
            notBefore: now,
            expires: expiresAt,
            signingCredentials: _signingCredentials);

        string jwt = _tokenHandler.WriteToken(token);
        // expiresAt comes from DateTime.UtcNow, so marking it Utc only makes that explicit; a Kind
        // of Unspecified would be taken as local time by DateTimeOffset and shift the unix value.
        long exp = new DateTimeOffset(DateTime.SpecifyKind(expiresAt, DateTimeKind.Utc)).ToUnixTimeSeconds();
        Debug.Assert(exp > 0);
        // Only the last eight characters of the token are logged, which fall inside the signature
        // segment, so the full bearer token never reaches the log.
        _logger.LogDebug("Minted scraper JWT for discord_id={DiscordId} steam_id={SteamId} exp={Exp} jti_tail={Tail}", discordId, steamId,
            exp, jwt[^8..]);
        return (jwt, exp);
    }
}
