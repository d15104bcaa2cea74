using System;

namespace InTheHand.Net;

/// <summary>
/// BluetoothService class.
/// </summary>
public class BluetoothServiceClassId
{
    /// <summary>
    /// BluetoothServiceClassId
    /// </summary>
    /// <param name="guid"></param>
    public BluetoothServiceClassId(Guid guid) { }
}
