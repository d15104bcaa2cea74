namespace InTheHand.Net.Sockets;

/// <summary>
/// AddressFamily
/// </summary>
public enum AddressFamily
{
    /// <summary>
    /// BthAddressFamily
    /// </summary>
    BthAddressFamily
}
