using System.Text.Json;

namespace DorvoZa.Identity.Auth.Services;

public static partial class JwtService
{
    /// <summary>
    /// The identity store: named values (jwt_key, key_id) kept in identity.json in the roaming BBSaver folder.
    /// </summary>
    private static readonly IdentityStore _identity = new(Path.Combine(Roots.AppData, "identity.json"));

    private sealed class IdentityStore(string path)
    {
        private readonly SemaphoreSlim _lock = new(1, 1);

        public async Task<string?> ReadValueAsync(string name)
        {
            await _lock.WaitAsync();
            try { return (await LoadAsync()).GetValueOrDefault(name); }
            finally { _lock.Release(); }
        }

        public async Task WriteValueAsync(string name, string value)
        {
            await _lock.WaitAsync();
            try
            {
                var values = await LoadAsync();
                values[name] = value;
                Directory.CreateDirectory(Path.GetDirectoryName(path)!);
                await File.WriteAllTextAsync(path, JsonSerializer.Serialize(values));
            }
            finally { _lock.Release(); }
        }

        private async Task<Dictionary<string, string>> LoadAsync() =>
            File.Exists(path)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(await File.ReadAllTextAsync(path)) ?? new()
                : new();
    }
}
