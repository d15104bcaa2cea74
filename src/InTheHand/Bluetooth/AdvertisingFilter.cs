using System.Collections.Generic;

namespace InTheHand.Bluetooth;

/// <summary>
/// Filter for reducing the BLE advertisements being listened to.
/// </summary>
public class AdvertisingFilter
{
    /// <summary>
    /// Services included in the filter.
    /// </summary>
    public IList<string?> Services { get; }

    /// <summary>
    /// new AdvetisingFilter instance.
    /// </summary>
    public AdvertisingFilter()
    {
        // Starts empty and the list accepts null entries.
        Services = new List<string?>();
    }
}
