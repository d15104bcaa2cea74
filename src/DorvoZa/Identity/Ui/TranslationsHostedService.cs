using System.Text.Json;
using Microsoft.Extensions.Hosting;

namespace DorvoZa.Identity.Ui;

/// <summary>
/// Loads translations/{locale}.json from beside the program (falling back to en.json) into
/// <see cref="TranslationsState"/>, and again whenever the UI locale changes.
/// </summary>
public sealed class TranslationsHostedService(TranslationsState state) : IHostedService
{
    private Task? _load;

    public Task StartAsync(CancellationToken cancellationToken)
    {
        if (_load is null)
        {
            UiSettings.LocaleChanged += () => _ = LoadAsync();
            _load = LoadAsync();
        }
        return _load;
    }

    public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;

    private async Task LoadAsync()
    {
        var locale = Environment.GetEnvironmentVariable(UiSettings.LocaleEnv) ?? "en";
        var dir = Path.Combine(AppContext.BaseDirectory, "translations");
        var path = Path.Combine(dir, locale + ".json");
        if (!File.Exists(path)) path = Path.Combine(dir, "en.json");
        if (!File.Exists(path)) return;
        await using var file = File.OpenRead(path);
        var strings = await JsonSerializer.DeserializeAsync<Dictionary<string, string>>(file) ?? new();
        state.Set(strings);
    }
}
