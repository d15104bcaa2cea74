using System;

namespace InTheHand.Net;

/// <summary>
/// BluetoothService class.
/// </summary>
public static class BluetoothService
{
    /// <summary>
    /// BluetoothService
    /// </summary>
    public static Guid SerialPort => Guid.Empty;
}
