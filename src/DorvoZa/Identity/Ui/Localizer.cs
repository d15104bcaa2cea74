namespace DorvoZa.Identity.Ui;

/// <summary>Reads the UI strings and branding of the current locale.</summary>
public sealed class Localizer(TranslationsState state)
{
    public string this[string key] => state[key] ?? key;

    public string? LogoUrl => string.IsNullOrWhiteSpace(state["logo_url"]) ? null : state["logo_url"];

    public bool ShowLogo => LogoUrl is not null && !string.Equals(state["show_logo"], "false", StringComparison.OrdinalIgnoreCase);
}
