using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.GenericAttributeProfile;
using Windows.Storage.Streams;

namespace InTheHand.Bluetooth;

/// <summary>
/// A GATT characteristic of a bluetooth peripheral device.
/// </summary>
public sealed class RemoteGattCharacteristic
{
    private readonly GattDeviceService _service;
    private readonly GattCharacteristic _characteristic;

    /// <summary>
    /// Private, so characteristics are only created from inside this class, each pairing one
    /// service with one characteristic.
    /// </summary>
    private RemoteGattCharacteristic(GattDeviceService service, GattCharacteristic characteristic)
    {
    }
}
