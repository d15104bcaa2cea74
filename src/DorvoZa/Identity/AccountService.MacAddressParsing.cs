/*
 * Returns the first line of text that yields a usable MAC address, formatted as lowercase
 * colon-separated hex, or null when no line does. TryGetImmediateHardwareMacAddress walks the
 * lines, and TryGetMacAddress tests each one with the same pattern and byte conversion as the
 * candidate extractor.
 */
using System.Globalization;
using System.Text.RegularExpressions;


namespace DorvoZa.Identity;

public partial class AccountService
{
    private static string? TryGetImmediateHardwareMacAddress(string? rawText)
    {
        var normalized = rawText?.Trim();
        if (string.IsNullOrWhiteSpace(normalized))
        {
            return null;
        }

        using var reader = new StringReader(normalized);
        for (var line = reader.ReadLine(); line is not null; line = reader.ReadLine())
        {
            var mac = TryGetMacAddress(line);
            if (mac is not null)
            {
                return mac;
            }
        }

        return null;
    }

    private static string? TryGetMacAddress(string? text)
    {
        var normalized = text?.Trim();
        if (string.IsNullOrWhiteSpace(normalized))
        {
            return null;
        }

        var match = Regex.Match(
            normalized,
            @"(?<mac>(?:[0-9a-fA-F]{2}[:-]){5}[0-9a-fA-F]{2}|[0-9a-fA-F]{12})",
            RegexOptions.CultureInvariant);

        // If the pattern misses, every hex digit in the whole trimmed line is tried instead, so
        // a-f letters inside ordinary words also count. At least twelve digits are still required.
        var candidate = match.Success
            ? match.Groups["mac"].Value
            : normalized;

        if (!TryBuildMacBytes(candidate, out var bytes) || bytes.All(b => b == 0))
        {
            return null;
        }

        return string.Join(":", bytes.Select(b => b.ToString("x2", CultureInfo.InvariantCulture)));
    }
}
