using System.Globalization;

namespace DorvoZa.DateTimeUtility;

/// <summary>
/// A business date and time as the EMS API passes it (in paths and query strings: any form
/// <see cref="DateTime.TryParse(string?, IFormatProvider?, DateTimeStyles, out DateTime)"/> reads with the
/// invariant culture).
/// </summary>
public readonly record struct BuDateTime(DateTime Value) : IParsable<BuDateTime>
{
    public static BuDateTime Now => new(DateTime.Now);

    public static implicit operator DateTime(BuDateTime value) => value.Value;

    public static BuDateTime Parse(string s, IFormatProvider? provider) =>
        TryParse(s, provider, out var result) ? result : throw new FormatException($"'{s}' is not a date and time.");

    public static bool TryParse(string? s, IFormatProvider? provider, out BuDateTime result)
    {
        var ok = DateTime.TryParse(s, provider ?? CultureInfo.InvariantCulture, DateTimeStyles.None, out var value);
        result = new(value);
        return ok;
    }
}
