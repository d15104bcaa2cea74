using System.Runtime.Versioning;
using Windows.Devices.Bluetooth.Advertisement;
using Windows.System;

namespace InTheHand.Bluetooth;

/// <summary>
/// A request for scanning of Bluetooth adapters.
/// </summary>
/// <remarks>
/// Either style of scan will return all discovered peripherals to the calling code via the
/// <see cref="Adapter.DeviceDiscovered"/> event, so calling code must filter for its own requirement if it is trying
/// to find a specific peripheral.
/// </remarks>
[SupportedOSPlatform("windows10.0.10240.0")]
public class BluetoothLEScanner
{
    private readonly BluetoothLEAdvertisementWatcher _internalWatcher;
    private readonly AdvertisingFilter filter;

    /// <summary>
    /// Each scanner owns its own advertisement watcher and filter, created once here, and the
    /// filter starts with no services.
    /// </summary>
    public BluetoothLEScanner()
    {
        _internalWatcher = new BluetoothLEAdvertisementWatcher();
        filter = new AdvertisingFilter();
    }
}
