namespace DorvoZa.Identity.Ui;

/// <summary>Reads the branding of the current locale from its UI strings.</summary>
public sealed class Localizer(TranslationsState state)
{
    public string? LogoUrl => string.IsNullOrWhiteSpace(state["logo_url"]) ? null : state["logo_url"];

    public bool ShowLogo => LogoUrl is not null && !string.Equals(state["show_logo"], "false", StringComparison.OrdinalIgnoreCase);
}
