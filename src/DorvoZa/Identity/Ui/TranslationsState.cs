namespace DorvoZa.Identity.Ui;

/// <summary>The UI strings of the current locale, filled by <see cref="TranslationsHostedService"/>.</summary>
public sealed class TranslationsState
{
    private volatile IReadOnlyDictionary<string, string> _strings = new Dictionary<string, string>();

    public string? this[string key] => _strings.TryGetValue(key, out var value) ? value : null;

    public void Set(IReadOnlyDictionary<string, string> strings) => _strings = strings;
}
