/*
 * Exposes events for discovered devices and availability changes, and owns one BLE scanner. Its
 * constructor is private, so only code inside the class can create an instance.
 */
using System;
using System.Runtime.Versioning;
using System.Text.Json;
using System.Threading;
using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.Advertisement;
using Windows.Devices.Bluetooth.GenericAttributeProfile;
using Windows.Devices.Enumeration;

namespace InTheHand.Bluetooth;

public class Adapter
{
    public event EventHandler<BluetoothDevice? > DeviceDiscovered;
    
    public event EventHandler<AvailabilityChangedEventArgs>? AvailabilityChanged;

    /// <summary>
    /// Built once per instance, before the constructor body runs.
    /// </summary>
    public BluetoothLEScanner Scanner { get; } = new();

    private readonly Thread? _thread;
    private readonly CancellationTokenSource? _cts;

    private DeviceWatcher? _watcher;

    private Adapter()
    {
    }
}
