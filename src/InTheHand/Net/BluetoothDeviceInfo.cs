namespace InTheHand.Net;

/// <summary>
/// BluetoothDeviceInfo class.
/// </summary>
public class BluetoothDeviceInfo
{
    /// <summary>
    /// DevAddr
    /// </summary>
    public BluetoothAddress DeviceAddress => new BluetoothAddress(0L);
}
