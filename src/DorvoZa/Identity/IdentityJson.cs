using System.Text.Json;

namespace DorvoZa.Identity;

/// <summary>
/// Reads and writes the server's JSON data files (e.g. data/device-codes.json).
/// </summary>
public static class IdentityJson
{
    private static readonly JsonSerializerOptions Options = new() { WriteIndented = true };

    public static async Task<T?> ReadJsonAsync<T>(string path)
    {
        await using var stream = File.OpenRead(path);
        return await JsonSerializer.DeserializeAsync<T>(stream, Options);
    }

    public static async Task WriteJsonAsync<T>(string path, T value)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path))!);
        await File.WriteAllTextAsync(path, JsonSerializer.Serialize(value, Options));
    }
}
