
/*
 * Declares an empty static class, the kind C# requires to hold extension methods.
 */
namespace InTheHand.Bluetooth;

public static class ObjectExtensions
{
}
