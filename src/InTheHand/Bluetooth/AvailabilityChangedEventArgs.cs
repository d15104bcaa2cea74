using System;

namespace InTheHand.Bluetooth;

/// <summary>
/// Availability changes of Bluetooth Aadaptor.
/// </summary>
public class AvailabilityChangedEventArgs : EventArgs
{
    /// <summary>
    /// Adapter changed.
    /// </summary>
    public Adapter? Value { get; }

    /// <summary>
    /// new AvailabilityChangedEventArgs instance
    /// </summary>
    /// <param name="value"></param>
    public AvailabilityChangedEventArgs(Adapter? value)
    {
        // May be null; handlers should check before using the adapter.
        Value = value;
    }
}
