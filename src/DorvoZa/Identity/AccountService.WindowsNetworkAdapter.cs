/*
 * Picks one MAC address from the enabled physical network adapters that WMI reports on Windows,
 * returning null on other platforms or when the query raises a ManagementException. The query runs
 * on a dedicated thread through RunWmiTaskAsync. Adapters without a usable address are dropped,
 * and the rest are ranked by status, descriptive fields and finally the address itself, so ties
 * resolve to a fixed choice.
 */
using System.Management;

namespace DorvoZa.Identity;

public partial class AccountService
{
    private static async Task<string?> TryReadWindowsNetworkAdapterMacAddressAsync(CancellationToken cancellationToken = default)
    {
        if (!OperatingSystem.IsWindows())
        {
            return null;
        }

        return await RunWmiTaskAsync(static () =>
            {
                try
                {
                    using var searcher = new ManagementObjectSearcher("root\\CIMV2",
                        """
                        SELECT DeviceID, PnPDeviceID, Name, Manufacturer, MacAddress, Status
                        FROM Win32_NetworkAdapter
                        WHERE PhysicalAdapter = True AND NetEnabled = True
                        """);

                    // Ranking order is a higher Status value first, then a higher HardwareScore,
                    // then manufacturer, name, PnP id, device id and address in ordinal
                    // case-insensitive order.
                    var mac = searcher
                        .Get()
                        .OfType<ManagementObject>()
                        .Select(nic =>
                        {
                            var deviceId = NormalizeStrongHardwareIdentifier(nic["DeviceID"] as string);
                            var pnpDeviceId = NormalizeStrongHardwareIdentifier(nic["PnPDeviceID"] as string);
                            var name = NormalizeStrongHardwareIdentifier(nic["Name"] as string);
                            var manufacturer = NormalizeStrongHardwareIdentifier(nic["Manufacturer"] as string);
                            var macAddress = NormalizeMacAddress(nic["MacAddress"] as string ?? string.Empty);
                            // A missing Status, or one not stored as a ushort, becomes null and
                            // counts as 0 in the ordering.
                            var status = nic["Status"] as ushort?;

                            // Weights are manufacturer 4, name 2 and PnP id 1, so an adapter with
                            // a manufacturer outranks one with only a name and PnP id (4 beats 3).
                            var hardwareScore = (string.IsNullOrWhiteSpace(manufacturer) ? 0 : 4)
                                + (string.IsNullOrWhiteSpace(name) ? 0 : 2)
                                + (string.IsNullOrWhiteSpace(pnpDeviceId) ? 0 : 1);

                            return new
                            {
                                DeviceId = deviceId,
                                PnpDeviceId = pnpDeviceId,
                                Name = name,
                                Manufacturer = manufacturer,
                                MacAddress = macAddress,
                                HardwareScore = hardwareScore,
                                Status = status
                            };
                        })
                        .Where(nic => !string.IsNullOrWhiteSpace(nic.MacAddress))
                        .OrderByDescending(nic => nic.Status.GetValueOrDefault())
                        .ThenByDescending(nic => nic.HardwareScore)
                        .ThenBy(nic => nic.Manufacturer, StringComparer.OrdinalIgnoreCase)
                        .ThenBy(nic => nic.Name, StringComparer.OrdinalIgnoreCase)
                        .ThenBy(nic => nic.PnpDeviceId, StringComparer.OrdinalIgnoreCase)
                        .ThenBy(nic => nic.DeviceId, StringComparer.OrdinalIgnoreCase)
                        .ThenBy(nic => nic.MacAddress, StringComparer.OrdinalIgnoreCase)
                        .FirstOrDefault()?.MacAddress;

                    return mac;
                }
                catch (ManagementException)
                {
                    // Only ManagementException is turned into null here; any other exception
                    // faults the task returned by RunWmiTaskAsync.
                    return null;
                }
            },
            cancellationToken);
    }
}
