using System;
using System.Runtime.Versioning;
using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.GenericAttributeProfile;

namespace InTheHand.Bluetooth;

/// <summary>
/// A gatt client interface for communicating with a Bluetooth LE peripheral.
/// </summary>
[SupportedOSPlatform("windows10.0.18362")]
public sealed class RemoteGattServer
{
    bool _connected;
    BluetoothDevice _device;
    /// <summary>
    /// Static, so every server instance shares this one identifier.
    /// </summary>
    private static Guid CHARACTERISTIC_UUID;

    private RemoteGattServer(BluetoothDevice device)
    {
    }
}
