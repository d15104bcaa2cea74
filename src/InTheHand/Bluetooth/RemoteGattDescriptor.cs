using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.GenericAttributeProfile;
using Windows.Storage.Streams;

namespace InTheHand.Bluetooth;

/// <summary>
/// A descriptior of a Bluetooth GATT characteristic.
/// </summary>
public sealed class RemoteGattDescriptor
{
    /// <summary>
    /// Underlying GATT descriptor.
    /// </summary>
    public GattDescriptor _descriptor;
    private readonly GattCharacteristic _characteristic;

    /// <summary>
    /// Private, so descriptors are only created from inside this class; each keeps the
    /// characteristic it belongs to.
    /// </summary>
    private RemoteGattDescriptor(GattCharacteristic characteristic, GattDescriptor descriptor)
    {
    }
}
