/*
 * Issues short-lived, single-use tickets and later redeems one for a random 32-byte key. Each
 * ticket is tied to the issuing client's IP address and user agent. Issue stores the ticket in
 * memory and returns an HTML page. That page passes the ticket to its opener window, or else
 * writes it to localStorage. Exchange removes the ticket before checking it. Both public methods
 * first sweep out expired entries.
 */
using Microsoft.AspNetCore.Http;
using SyriRix.Api.Models;
using System.Collections.Concurrent;
using System.Security.Cryptography;

namespace SyriRix.Api.Services;

public sealed class TempAuthTicketService
{
    /// <summary>
    /// Keyed by the ticket string and held only in this instance's memory.
    /// </summary>
    private readonly ConcurrentDictionary<string, TempAuthTicket> _tickets = new();
    private readonly TimeSpan _ttl = TimeSpan.FromMinutes(10);

    public string Issue(HttpContext httpContext)
    {
        CleanupExpired();

        // 32 random bytes give 44 Base64 characters with one '=' pad, which is trimmed, leaving a
        // 43-character ticket.
        string ticket = Base64UrlEncode(RandomNumberGenerator.GetBytes(32));
        // Generated independently of the ticket, so the ticket reveals nothing about the key; it
        // is released only by a successful Exchange.
        byte[] delegatedKey = RandomNumberGenerator.GetBytes(32);

        // A null or blank IP address or user agent stored here turns off that comparison in
        // Exchange.
        _tickets[ticket] = new TempAuthTicket
        {
            Ticket = ticket,
            DelegatedKey = delegatedKey,
            IpAddress = httpContext.Connection.RemoteIpAddress?.ToString(),
            UserAgent = httpContext.Request.Headers.UserAgent.ToString(),
            ExpiresAt = DateTime.UtcNow.Add(_ttl),
        };

        // The page computes its own expiry from a fresh clock reading, so it can be a few
        // milliseconds later than the stored ExpiresAt.
        return BuildAuthSuccess(ticket, _ttl);
    }

    /// <summary>
    /// Every failure returns the same Valid = false, so callers cannot tell an unknown, expired or
    /// mismatched ticket apart.
    /// </summary>
    public TempAuthExchangeResponse Exchange(string ticketValue, HttpContext httpContext)
    {
        CleanupExpired();

        // Removal comes before the other checks, so the first attempt consumes the ticket even if
        // it then fails, and any repeat gets Valid = false.
        if (string.IsNullOrWhiteSpace(ticketValue) ||
            !_tickets.TryRemove(ticketValue.Trim(), out TempAuthTicket? ticket))
        {
            return new TempAuthExchangeResponse
            {
                Valid = false,
            };
        }

        // Still needed after the sweep, since a ticket can expire between the sweep and this line.
        if (ticket.ExpiresAt <= DateTime.UtcNow)
        {
            return new TempAuthExchangeResponse
            {
                Valid = false,
            };
        }

        // If the issuing request sent no User-Agent header, the stored value is blank and any user
        // agent passes.
        if (!AreOptionalMatch(ticket.IpAddress, httpContext.Connection.RemoteIpAddress?.ToString()) ||
            !AreOptionalMatch(ticket.UserAgent, httpContext.Request.Headers.UserAgent.ToString()))
        {
            return new TempAuthExchangeResponse
            {
                Valid = false,
            };
        }

        // The key goes out in standard Base64, with '+', '/' and padding, unlike the Base64url
        // ticket.
        return new TempAuthExchangeResponse
        {
            Valid = true,
            DelegatedKey = Convert.ToBase64String(ticket.DelegatedKey),
        };
    }

    private string BuildAuthSuccess(string ticket, TimeSpan ttl)
    {
        DateTimeOffset expiresAt = DateTimeOffset.UtcNow.Add(ttl);
        // With $$, single braces in the script stay literal and only {{...}} interpolates; the
        // ticket is JSON-serialized into a quoted script string.
        return $$"""
<html>
<head>
    <meta charset="utf-8" />
    <meta name="viewport" content="width=device-width, initial-scale=1" />
    <title>Login Success</title>
</head>
<body style="font-family:Arial,sans-serif;padding:40px;max-width:720px;margin:0 auto;">
    <h2>Login Success</h2>
    <p>You may close this page.</p>
    <textarea id="auth-payload" style="width:100%;height:100px;margin-top:20px;padding:12px;font-family:monospace;font-size:12px;">{{ticket}}</textarea>
    <p>This message contains an auth code. Do not share it with others.</p>
    <p>Expires at: <span id="expires-at">{{expiresAt:O}}</span></p>
    <script>
        (function () {
            var ticket = {{System.Text.Json.JsonSerializer.Serialize(ticket)}};
            var payload = JSON.stringify({
                type: "dorvoza-auth",
                ticket: ticket
            });

            var target = window.location.origin;
            if (window.opener && !window.opener.closed) {
                window.opener.postMessage(payload, target);
                window.close();
                return;
            }

            try {
                localStorage.setItem("dorvoza-auth-ticket", ticket);
                localStorage.setItem("dorvoza-auth-ticket-ts", String(Date.now()));
            } catch (e) {
            }
        })();
    </script>
</body>
</html>
""";
    }

    private void CleanupExpired()
    {
        DateTime now = DateTime.UtcNow;
        // Iterates a snapshot so removals do not disturb the loop; the cost grows with the number
        // of stored tickets.
        foreach (KeyValuePair<string, TempAuthTicket> entry in _tickets.ToArray())
        {
            if (entry.Value.ExpiresAt <= now)
            {
                _tickets.TryRemove(entry.Key, out _);
            }
        }
    }

    private static bool AreOptionalMatch(string? expected, string? actual)
    {
        // Ordinal comparison, so the match is exact and case-sensitive.
        return string.IsNullOrWhiteSpace(expected) || string.Equals(expected, actual, StringComparison.Ordinal);
    }

    private static string Base64UrlEncode(byte[] bytes)
    {
        // For example, "ab+/cQ==" becomes "ab-_cQ".
        return Convert.ToBase64String(bytes)
            .TrimEnd('=')
            .Replace('+', '-')
            .Replace('/', '_');
    }

    private sealed class TempAuthTicket
    {
        public string Ticket { get; init; } = string.Empty;

        public byte[] DelegatedKey { get; init; } = [];

        public string? IpAddress { get; init; }

        public string? UserAgent { get; init; }

        public DateTime ExpiresAt { get; init; }
    }
}
