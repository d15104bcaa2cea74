/*
 * Holds one DorvoZaRefreshToken in a one-element Memory slot that is overwritten in place. Discard
 * writes a default-constructed token, so the slot never becomes empty. Updates run under a lock.
 */
using DorvoZa.Identity.Shared;

namespace DorvoZa.Identity;

public sealed class RefreshTokenStore
{
#region F E I L D S / P R O P S

    private readonly Lock _lock = new();
    private Memory<DorvoZaRefreshToken> _refreshTokenLCMemory;

#endregion // F E I L D S / P R O P S

#region D I S C A R D

    public void Discard() => UpdateRefreshToken(new DorvoZaRefreshToken());

#endregion // D I S C A R D

#region P A Y L O A D _ F E T C H

    /// <summary>
    /// Reads slot zero without taking the lock.
    /// </summary>
    public DorvoZaRefreshToken GetRefreshToken() => _refreshTokenLCMemory.Span[0];

#endregion // P A Y L O A D _ F E T C H

#region C R E A T E / U P D A T E

    public bool UpdateRefreshToken(DorvoZaRefreshToken newRefreshToken)
    {
        lock (_lock)
        {
            // Reuses the existing one-element array so updates don't allocate; a fresh array is
            // made only when the slot is empty.
            if (!_refreshTokenLCMemory.IsEmpty)
                _refreshTokenLCMemory.Span[0] = newRefreshToken;
            else
                _refreshTokenLCMemory = new DorvoZaRefreshToken[1] { newRefreshToken };

            // Returns false when a default token was stored, as Discard does.
            return !GetRefreshToken().IsDefault;
        }
    }

#endregion // C R E A T E / U P D A T E

#region I N I T

    public RefreshTokenStore()
    {
        // Preallocate high water mark to avoid GC spikes. Store one item size for now.
        _refreshTokenLCMemory = new DorvoZaRefreshToken[1];
    }

#endregion // I N I T
}
