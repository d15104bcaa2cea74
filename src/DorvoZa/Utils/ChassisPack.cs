/*
 * Turns a value into a token of letters, digits, '_', '-' and '.', replacing every other character
 * with '_' and cutting the result to maxLen; blank input returns fallback unchanged.
 * char.IsLetterOrDigit also admits non-ASCII letters, so "über 1" becomes "über_1".
 */
namespace DorvoZa.Utils;

public static class ChassisPack
{
    public static string SanitizeToken(string? value, string fallback, int maxLen = 120)
    {
        var text = (value ?? string.Empty).Trim();
        if (string.IsNullOrWhiteSpace(text))
        {
            return fallback;
        }

        var chars = text.Select(ch =>
            char.IsLetterOrDigit(ch) || ch is '_' or '-' or '.' ? ch : '_');
        var sanitized = new string(chars.ToArray());
        return sanitized.Length <= maxLen ? sanitized : sanitized[..maxLen];
    }
}
