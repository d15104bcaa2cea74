using System.Globalization;

namespace DorvoZa.Identity.Ui;

public static class LocaleDetector
{
    /// <summary>The UI language: DORVOZA_IDENTITY_LOCALE when set, else the system's UI culture, else "en".</summary>
    public static string Detect()
    {
        var configured = Environment.GetEnvironmentVariable(UiSettings.LocaleEnv);
        if (!string.IsNullOrWhiteSpace(configured)) return configured.Trim();
        var culture = CultureInfo.CurrentUICulture;
        return culture.Equals(CultureInfo.InvariantCulture) ? "en" : culture.TwoLetterISOLanguageName;
    }
}
