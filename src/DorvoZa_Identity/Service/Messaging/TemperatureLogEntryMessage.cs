/*
 * Declares an empty internal class with no members.
 */
namespace DorvoZa_Identity.Service.Messaging
{
    class TemperatureLogEntryMessage
    {
    }
}
