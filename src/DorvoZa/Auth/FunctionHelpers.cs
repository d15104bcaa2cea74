using System.Globalization;

namespace DorvoZa.Auth;

public static class FunctionHelpers
{
    /// <summary>
    ///     Reads an ISO 8601 time; a value without an offset is taken as UTC. Null when blank or unreadable.
    /// </summary>
    public static DateTimeOffset? TryParseIsoTime(string? value)
    {
        return DateTimeOffset.TryParse(
            value,
            CultureInfo.InvariantCulture,
            DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal,
            out var time)
            ? time
            : null;
    }
}
