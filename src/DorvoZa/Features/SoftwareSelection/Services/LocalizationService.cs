using System.Globalization;

namespace DorvoZa.Features.SoftwareSelection.Services;

/// <summary>
/// Texts by key. No translation table ships with the program, so each key gives the text its
/// caller passes as the fallback.
/// </summary>
public static class LocalizationService
{
    public static string GetString(string key, string fallback) => fallback;

    public static string Format(string key, string fallback, params object?[] args) =>
        string.Format(CultureInfo.CurrentCulture, GetString(key, fallback), args);
}
