namespace InTheHand.Bluetooth;

/// <summary>
/// WinRT helper functions.
/// </summary>
internal static class StringHelper
{
}
