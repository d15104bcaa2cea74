using System.Reflection.Metadata;
using System.Runtime.Versioning;
using Windows.Devices.Bluetooth;
using Windows.Devices.Enumeration;
using Windows.System;

namespace InTheHand.Bluetooth;

/// <summary>
/// Represents a remote BLE peripheral device.
/// </summary>
public class BluetoothDevice
{
    /// <summary>
    /// Whether the remote BLE peripheral device is currently connected.
    /// </summary>
    public bool Connected => _bleDevice?.ConnectionStatus == BluetoothConnectionStatus.Connected;

    /// <summary>
    /// The GATT Server on the remote BLE peripheral device.
    /// </summary>
    /// <remarks>
    /// Null if the device is not currently connected.
    /// </remarks>
    [SupportedOSPlatform("windows10.0.18362")]
    public RemoteGattServer? Gatt { get; }

    /// <summary>
    /// Whether remote device is a paired BLE Peripheral.
    /// </summary>
    public bool Paired => DeviceInformation?.Pairing.IsPaired == true;

    /// <summary>
    /// Name of the device.
    /// </summary>
    /// <remarks>
    /// May be null.
    /// Not valid until after watcher has provided a discovery event.
    /// </remarks>
    [SupportedOSPlatform("windows10.0.10240.0")]
    public string? Name => DeviceInformation?.Name;

    private DeviceInformation? DeviceInformation { get; }

    private readonly Adapter? _adapter;

    /// <summary>
    /// While this stays null, Connected reports false rather than throwing.
    /// </summary>
    private readonly BluetoothLEDevice? _bleDevice;

    /// <summary>
    /// Device property keys read alongside the device information; order is fixed and shared by all
    /// instances.
    /// </summary>
    private static readonly string[] property_list =
    {
        "System.Devices.GlyphIcon",
        "System.Devices.Aep.Bluetooth.Le.IsConnectable",
    };

    /// <summary>
    /// Private, so devices are only built from inside this class; a null DeviceInformation makes
    /// Name null and Paired false.
    /// </summary>
    private BluetoothDevice(DeviceInformation? deviceInfo)
    {
        DeviceInformation = deviceInfo;
    }
}
