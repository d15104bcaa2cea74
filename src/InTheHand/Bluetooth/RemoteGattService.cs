using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.GenericAttributeProfile;

namespace InTheHand.Bluetooth;

/// <summary>
/// A service published by a Bluetooth peripheral.
/// </summary>
public sealed class RemoteGattService
{
    GattDeviceService _service;

    /// <summary>
    /// Private, so services are only wrapped from inside this class.
    /// </summary>
    private RemoteGattService(GattDeviceService service)
    {
    }
}
