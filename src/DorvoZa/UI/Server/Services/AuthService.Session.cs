using System.Security.Cryptography;
using DorvoZa.UI.Server.Models;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.UI.Server.Services;

/// <summary>
/// Session-ticket bookkeeping: a ticket is live while both its status entry (the user shown) and
/// its expiry entry (pointing back at the ticket) are in the cache.
/// </summary>
public partial class AuthService
{
    private static string SessionStatusKey(string ticket) => $"auth:session:{ticket}";

    private static string SessionExpiryKey(string ticket) => $"auth:expiry:{ticket}";

    /// <summary>Reads the ticket from the session cookie; false when there is none.</summary>
    private static bool TryGetSessionTicket(HttpContext context, out string ticket, out string expiryKey)
    {
        ticket = context.Request.Cookies[AppConstants.CookieName] ?? string.Empty;
        expiryKey = SessionExpiryKey(ticket);
        return ticket.Length > 0;
    }

    /// <summary>
    /// A session whose expiry entry is gone or names another ticket is removed, so the next status or
    /// restore call reports it signed out.
    /// </summary>
    private Task ValidateSessionAsync(string ticket, CachedSession cached, HttpContext context)
    {
        if (!_cache.TryGetValue<string>(SessionExpiryKey(ticket), out var stored) || stored != ticket)
        {
            CleanupSession(ticket);
        }
        return Task.CompletedTask;
    }

    /// <summary>Drops the cache entries whose lifetime has passed.</summary>
    private void CleanupExpiredSession()
    {
        if (_cache is MemoryCache memory)
        {
            memory.Compact(0);
        }
    }

    private void CleanupSession(string ticket)
    {
        _cache.Remove(SessionStatusKey(ticket));
        _cache.Remove(SessionExpiryKey(ticket));
    }

    /// <summary>256 random bits, base64url.</summary>
    private static string GenerateToken() => Base64UrlEncoder.Encode(RandomNumberGenerator.GetBytes(32));
}
