namespace InTheHand.Net;

/// <summary>
/// BluetoothSecurity class.
/// </summary>
public class BluetoothSecurity
{
    /// <summary>
    /// PairRequest
    /// </summary>
    /// <param name="address"></param>
    /// <param name="pin"></param>
    /// <returns></returns>
    public static bool PairRequest(BluetoothAddress address, string pin) { return true;  }

    /// <summary>
    /// RemoveDevice
    /// </summary>
    /// <param name="address"></param>
    /// <returns></returns>
    public static bool RemoveDevice(BluetoothAddress address) { return true; }
}
