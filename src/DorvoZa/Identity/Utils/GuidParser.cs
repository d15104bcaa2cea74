/*
 * Parses an optional string into a nullable Guid without throwing.
 */
namespace DorvoZa.Identity.Utils;

public static class GuidParser
{
    public static Guid? TryParse(string? guidStr)
    {
        // Null, empty or malformed input yields null instead of an exception.
        return Guid.TryParse(guidStr, out var guid)
            ? guid
            : (Guid?)null;
    }
}
