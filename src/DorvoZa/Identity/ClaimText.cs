using System.Text;

namespace DorvoZa.Identity;

/// <summary>
/// Claim values the session keeps. Each check gives the empty string (or null for the email) for
/// a value it refuses, so the caller's empty test fails the sign-in.
/// </summary>
internal static class ClaimText
{
    /// <summary>A token value: 1 to 1024 visible ASCII characters, no spaces.</summary>
    public static string Token(string? value) =>
        value is { Length: > 0 and <= 1024 } && value.All(c => c is > ' ' and < (char)127) ? value : "";

    /// <summary>Display text: 1 to 320 characters of valid Unicode with no control characters.</summary>
    public static string Text(string? value)
    {
        if (value is not { Length: > 0 and <= 320 } || value.Any(char.IsControl)) return "";
        try { OrdinaryAuthorityWire.StrictUtf8.GetByteCount(value); }
        catch (EncoderFallbackException) { return ""; }
        return value;
    }

    /// <summary>
    /// The normalized email as the provider sends it: already trimmed, lower case and in Unicode
    /// form C, with one '@' between a non-empty local part and domain. Anything else is null.
    /// </summary>
    public static string? CanonicalNormalizedEmail(string? value)
    {
        if (string.IsNullOrEmpty(value)) return null;
        string canonical;
        try { canonical = value.Trim().Normalize(NormalizationForm.FormC).ToLowerInvariant(); }
        catch (ArgumentException) { return null; }
        var at = canonical.IndexOf('@');
        return canonical == value && at > 0 && at == canonical.LastIndexOf('@') && at < canonical.Length - 1
            ? canonical : null;
    }
}
