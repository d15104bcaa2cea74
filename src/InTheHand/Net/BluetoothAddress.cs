namespace InTheHand.Net;

/// <summary>
/// BluetoothAddress class.
/// </summary>
public class BluetoothAddress
{
    /// <summary>
    /// Any long is accepted, including the zero used by listeners.
    /// </summary>
    public BluetoothAddress(long address) { }
}
