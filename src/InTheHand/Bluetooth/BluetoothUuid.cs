
namespace InTheHand.Bluetooth;

/// <summary>
/// A Bluetooth service, characteristic or descriptor GATT identifier.
/// </summary>
public struct BluetoothUuid
{
    /// <summary>
    /// A Bluetooth service GATT identifier.
    /// </summary>
    public struct Service
    {
    }

    /// <summary>
    /// A Bluetooth characteristic GATT identifier.
    /// </summary>
    public struct Characteristic
    {
    }

    /// <summary>
    /// A Bluetooth descriptor GATT identifier.
    /// </summary>
    public struct Descriptor
    {
    }
}
