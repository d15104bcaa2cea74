using System.Globalization;
using System.Resources;
#pragma warning disable CS1591

namespace Identity.Authentication;

/// <summary>
/// Strings of TranslationStrings.resx (display names of the password forms).
/// </summary>
public static class TranslationStrings
{
    private static readonly ResourceManager Resources = new("Identity.Authentication.TranslationStrings", typeof(TranslationStrings).Assembly);

    public static string new_password => Resources.GetString(nameof(new_password), CultureInfo.CurrentUICulture)!;

    public static string repeat_password => Resources.GetString(nameof(repeat_password), CultureInfo.CurrentUICulture)!;
}
