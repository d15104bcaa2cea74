using System.Collections.Concurrent;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using DorvoZa.Api.Auth;
using DorvoZa.Contracts.Auth;
using DorvoZa.Identity.Database;
using DorvoZa.Identity.Database.Entities;
using DorvoZa.Identity.Settings;
using DorvoZa.Utility.Constants;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.Identity.Services.Implementations;

/// <summary>
/// Signs the game-addon server's session tokens (HS256, 15 minutes) and keeps their refresh tokens (30 days,
/// stored as SHA-256) in the database.
/// </summary>
public class SessionIssuer
{
    public const string Issuer = "dorvoza-game-addon";
    private static readonly TimeSpan AccessLifetime = TimeSpan.FromMinutes(15);
    private static readonly TimeSpan RefreshLifetime = TimeSpan.FromDays(30);
    private readonly SymmetricSecurityKey _key;
    private readonly JsonWebTokenHandler _handler = new();

    public SessionIssuer(GameAddonSettings settings)
    {
        _key = new SymmetricSecurityKey(string.IsNullOrEmpty(settings.SigningKey)
            ? RandomNumberGenerator.GetBytes(32)
            : SHA256.HashData(Encoding.UTF8.GetBytes(settings.SigningKey)));
    }

    public TokenValidationParameters ValidationParameters => new()
    {
        ValidIssuer = Issuer,
        ValidAudience = Issuer,
        IssuerSigningKey = _key,
        NameClaimType = Claims.Uid,
        RoleClaimType = Claims.Role,
        ClockSkew = TimeSpan.FromSeconds(30)
    };

    public async Task<DorvoZaSession> IssueAsync(GameAddonDbContext db, DataUser user, AuthPayload payload)
    {
        var expires = DateTime.UtcNow.Add(AccessLifetime);
        var claims = new Dictionary<string, object>
        {
            [Claims.Uid] = user.Id,
            [Claims.Role] = user.Roles.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
        };
        if ((payload.Username ?? user.Username) is { } username) claims[Claims.Username] = username;
        if (payload.Source is { } source) claims[Claims.Source] = source.ToString();
        if (payload.Host is { } host) claims[Claims.Host] = host;

        var accessToken = _handler.CreateToken(new SecurityTokenDescriptor
        {
            Issuer = Issuer,
            Audience = Issuer,
            Expires = expires,
            Claims = claims,
            SigningCredentials = new SigningCredentials(_key, SecurityAlgorithms.HmacSha256)
        });
        var refreshToken = Base64UrlEncoder.Encode(RandomNumberGenerator.GetBytes(32));
        db.RefreshTokens.Add(new DataRefreshToken
        {
            TokenHash = Hash(refreshToken),
            UserId = user.Id,
            Expires = DateTimeOffset.UtcNow.Add(RefreshLifetime)
        });
        await db.SaveChangesAsync();

        return new DorvoZaSession { AccessToken = accessToken, RefreshToken = refreshToken, ExpiresAt = expires };
    }

    /// <summary>The claims of a session token signed here, expired or not; null when it is not one.</summary>
    public async Task<ClaimsIdentity?> ReadAsync(string accessToken, bool validateLifetime)
    {
        var parameters = ValidationParameters;
        parameters.ValidateLifetime = validateLifetime;
        var result = await _handler.ValidateTokenAsync(accessToken, parameters);
        return result.IsValid ? result.ClaimsIdentity : null;
    }

    public static string Hash(string token) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(token)));
}

/// <summary>The logins sent to an outside sign-in page, by their state, for ten minutes.</summary>
public class LoginStateStore
{
    private readonly ConcurrentDictionary<string, (PendingLogin Login, DateTimeOffset Expires)> _pending = new();

    public PendingLogin Add(LoginSource source, string redirectUri, string destination)
    {
        foreach (var (key, old) in _pending)
            if (old.Expires < DateTimeOffset.UtcNow) _pending.TryRemove(key, out _);
        var login = new PendingLogin(source, Base64UrlEncoder.Encode(RandomNumberGenerator.GetBytes(24)),
            Base64UrlEncoder.Encode(RandomNumberGenerator.GetBytes(32)), redirectUri, destination);
        _pending[login.State] = (login, DateTimeOffset.UtcNow.AddMinutes(10));
        return login;
    }

    /// <summary>Takes the pending login once; an unknown, used or expired state is an ArgumentException.</summary>
    public PendingLogin Take(string? state, LoginSource source)
    {
        if (state is null || !_pending.TryRemove(state, out var entry) || entry.Expires < DateTimeOffset.UtcNow
            || entry.Login.Source != source)
            throw new ArgumentException("Unknown or expired login state", nameof(state));
        return entry.Login;
    }
}

/// <summary>The stack: finished logins by their one-time key (five minutes), and the Blizzard ones the WoW addon can see.</summary>
public class StackStore
{
    private readonly ConcurrentDictionary<string, (DorvoZaSession Session, DateTimeOffset Expires)> _sessions = new();
    private readonly ConcurrentDictionary<string, WowLogin> _wow = new();

    public StackData Push(DorvoZaSession session, string? battleTag = null)
    {
        foreach (var (key, old) in _sessions)
            if (old.Expires < DateTimeOffset.UtcNow && _sessions.TryRemove(key, out _)) _wow.TryRemove(SessionIssuer.Hash(key), out _);
        var stateKey = Base64UrlEncoder.Encode(RandomNumberGenerator.GetBytes(32));
        _sessions[stateKey] = (session, DateTimeOffset.UtcNow.AddMinutes(5));
        if (battleTag is not null)
            _wow[SessionIssuer.Hash(stateKey)] = new WowLogin { ClientToken = battleTag, ServerToken = SessionIssuer.Hash(stateKey) };
        return new StackData(stateKey);
    }

    public DorvoZaSession? Take(string? stateKey)
    {
        if (stateKey is null || !_sessions.TryRemove(stateKey, out var entry)) return null;
        _wow.TryRemove(SessionIssuer.Hash(stateKey), out _);
        return entry.Expires < DateTimeOffset.UtcNow ? null : entry.Session;
    }

    public bool IsWowLogin(string stateKey) => _wow.ContainsKey(SessionIssuer.Hash(stateKey));

    public List<WowLogin> WowLogins() => _wow.Values.ToList();
}
