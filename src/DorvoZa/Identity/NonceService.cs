/*
 * Issues single-use nonces as Base64-encoded GUIDs and records each one with an expiry time in a
 * lock-guarded dictionary. Generation trims the registry to its size cap before storing.
 * Verification purges expired entries, then looks the nonce up and removes it. HashOut condenses
 * the current set into one SHA-256 hex digest. Every public method takes the same lock, and the
 * helpers rely on being called while it is held.
 */
using Microsoft.Extensions.Logging;
using System.Security.Cryptography;

namespace DorvoZa.Identity;
public sealed partial class NonceService
{
    #region F E I L D S / P R O P S
    
    /// <summary>
    /// Cap on stored nonces; once it is reached, the entries that expire soonest are evicted before
    /// a new one is added.
    /// </summary>
    private const int MaxRetainedNonceCount = 1000;

    /// <summary>
    /// Recomputed on each access as the sum of four configured TimeSpans; every nonce gets this
    /// same lifetime, so expiry order matches insertion order.
    /// </summary>
    private static TimeSpan MaxNonceLifetime =>
        AccessTokenDurationConfiguration.SteadyStateExpirationMinutes +
        AccessTokenDurationConfiguration.AnticipationExtensionMinutes +
        LocalClockSkewTolerance +
        OidcServiceProviderClientMetadata.NetworkPingTimeout;

    private readonly IdentityLogger<NonceService> _logger;
    private readonly Dictionary<Guid, DateTime> _nonceRegistry = new();
    private readonly object _lock = new();

    #endregion // F E I L D S / P R O P S

    #region H A S H _ O U T

    public string HashOut()
    {
        lock (_lock)
        {
            if (_nonceRegistry.Count == 0)
                return string.Empty;

            // A 16-byte GUID always encodes to 24 Base64 characters, so three nonces fill a
            // 72-byte buffer exactly and the growth branch below is only a guard.
            var buffer = new byte[_nonceRegistry.Count * Convert.ToBase64String(Guid.NewGuid().ToByteArray()).Length];
            var offset = 0;

            foreach (var nonce in _nonceRegistry.Keys)
            {
                var encodedNonce = Convert.ToBase64String(nonce.ToByteArray());
                var encodedLength = offset + encodedNonce.Length;

                if (encodedLength > buffer.Length)
                {
                    var expandedBuffer = new byte[Math.Max(buffer.Length * 2, encodedLength)];
                    Buffer.BlockCopy(buffer, 0, expandedBuffer, 0, offset);
                    buffer = expandedBuffer;
                }

                System.Text.Encoding.ASCII.GetBytes(encodedNonce, buffer.AsSpan(offset, encodedNonce.Length));
                offset = encodedLength;
            }

            // The digest covers the nonces in dictionary enumeration order, as uppercase hex; an
            // empty registry returns an empty string instead of a hash.
            return Convert.ToHexString(SHA256.HashData(buffer.AsSpan(0, offset)));
        }
    }

    #endregion // H A S H _ O U T

    #region G E N E R A T E _ N O N C E

    public string GenerateAndRegister()
    {
        lock (_lock)
        {
            var nonce = Guid.NewGuid();
            RememberExpirationDate(nonce);
            return Convert.ToBase64String(nonce.ToByteArray());
        }
    }

    #endregion // G E N E R A T E _ N O N C E

    #region V E R I F Y

    public Guid VerifyAndConsume(string encodedNonce)
    {
        lock (_lock)
        {
            // Purging here is the only place expired entries leave the registry; generation only
            // evicts by count.
            PurgeExpiredNonces();

            byte[] nonceBytes;

            try
            {
                nonceBytes = Convert.FromBase64String(encodedNonce);
            }
            catch (FormatException)
            {
                throw new InvalidOperationException("Invalid nonce format.");
            }

            var parsedNonce = new Guid(nonceBytes);

            // A successful match is removed below, so presenting the same nonce a second time
            // throws here.
            if (!_nonceRegistry.TryGetValue(parsedNonce, out DateTime expirationTimeUtc) || DateTime.UtcNow > expirationTimeUtc)
                throw new InvalidOperationException("This session's nonce is invalid or expired.");

            _ = _nonceRegistry.Remove(parsedNonce);
            return parsedNonce;
        }
    }

    #endregion // V E R I F Y

    #region H E L P E R S

    /// <summary>
    /// Monitor locks are reentrant, so taking the lock again while GenerateAndRegister already
    /// holds it is allowed.
    /// </summary>
    private void RememberExpirationDate(Guid nonce)
    {
        lock (_lock)
        {
            TrimOversizeRegistry();
            _nonceRegistry[nonce] = DateTime.UtcNow.Add(MaxNonceLifetime);
        }
    }


    private void TrimOversizeRegistry()
    {
        if (_nonceRegistry.Count < MaxRetainedNonceCount)
            return;

        // Example: with 1000 entries, overflow is 1, leaving 999, so the caller's insert brings
        // the count back to exactly 1000.
        var overflow = _nonceRegistry.Count - MaxRetainedNonceCount + 1;

        foreach (var registeredNonce in _nonceRegistry
            .OrderBy(item => item.Value)
            .Take(overflow)
            .Select(item => item.Key)
            .ToList())
        {
            _ = _nonceRegistry.Remove(registeredNonce);
        }
    }


    private void PurgeExpiredNonces()
    {
        var now = DateTime.UtcNow;
        // Keys are copied with ToList before removal because a Dictionary can't be changed while
        // it is being enumerated.
        var expiredNonces = _nonceRegistry
            .Where(item => now > item.Value)
            .Select(item => item.Key)
            .ToList();

        foreach (var expiredNonce in expiredNonces)
            _ = _nonceRegistry.Remove(expiredNonce);
    }

    #endregion // H E L P E R S

    #region I N I T

    public NonceService(IdentityLogger<NonceService> logger)
    {
        _logger = logger;
        _logger.Log(LogLevel.Debug, null, new EventId(9016, $"{nameof(NonceService)}_created"), $"{nameof(NonceService)} instance created");
    }

    #endregion // I N I T
}
