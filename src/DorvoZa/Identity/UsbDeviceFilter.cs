namespace DorvoZa.Identity
{
    /// <summary>
    /// One USB device entry of a <see cref="HidConfigResponse"/>; no caller reads members of it yet.
    /// </summary>
    public class UsbDeviceFilter
    {
    }
}
