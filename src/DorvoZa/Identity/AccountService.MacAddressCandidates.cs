/*
 * Pulls every MAC-shaped token out of free text and returns each as lowercase colon-separated hex,
 * skipping tokens whose bytes are all zero. A token is either six colon- or dash-separated byte
 * pairs or a run of twelve hex digits. TryBuildMacBytes, which the single-address parser also
 * uses, turns a token into bytes.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace DorvoZa.Identity;

public partial class AccountService
{
    private static IEnumerable<string> ExtractMacAddressCandidates(string? text)
    {
        var normalized = text?.Trim();
        if (string.IsNullOrWhiteSpace(normalized))
        {
            yield break;
        }

        foreach (Match match in Regex.Matches(
                     normalized,
                     @"(?<mac>(?:[0-9a-fA-F]{2}[:-]){5}[0-9a-fA-F]{2}|[0-9a-fA-F]{12})",
                     RegexOptions.CultureInvariant))
        {
            var candidate = match.Groups["mac"].Value;
            if (TryBuildMacBytes(candidate, out var bytes) && !bytes.All(b => b == 0))
            {
                yield return string.Join(":", bytes.Select(b => b.ToString("x2", CultureInfo.InvariantCulture)));
            }
        }
    }

    private static bool TryBuildMacBytes(string value, out byte[] bytes)
    {
        var hex = new string((value ?? string.Empty).Where(Uri.IsHexDigit).Select(char.ToLowerInvariant).ToArray());
        if (hex.Length < 12 || hex.Length > 35)
        {
            bytes = [];
            return false;
        }

        // Only the last twelve hex digits are kept, so a longer input such as 0011223344556677
        // becomes 22:33:44:55:66:77. Inputs with fewer than 12 or more than 35 hex digits are
        // already refused above.
        var macBytes = Convert.FromHexString(hex[^12..]);
        if (macBytes.Length == 8)
        {
            Array.Copy(macBytes, 2, macBytes, 0, 6);
            Array.Resize(ref macBytes, 6);
        }

        if (macBytes.Length < 6)
        {
            bytes = [];
            return false;
        }

        bytes = macBytes;
        return true;
    }
}
