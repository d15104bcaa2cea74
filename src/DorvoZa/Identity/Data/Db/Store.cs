using System.Text.Json;
using DorvoZa.Identity.Ui;

namespace DorvoZa.Identity.Data.Db;

/// <summary>The broker's persisted tokens.</summary>
public sealed record StoredTokens
{
    public string? IdToken { get; set; }
    public string? AccessToken { get; set; }
    public long AccessExpUnix { get; set; }
    public string? RefreshToken { get; set; }
}

/// <summary>Keeps the broker's tokens in tokens.json under the output folder.</summary>
public class Store
{
    private static readonly SemaphoreSlim Gate = new(1, 1);

    public static Store Instance { get; } = new();

    public string FilePath => Path.Combine(UiSettings.GetOutDir(), "tokens.json");

    public async Task<StoredTokens> LoadAsync()
    {
        await Gate.WaitAsync();
        try
        {
            if (!File.Exists(FilePath)) return new StoredTokens();
            return JsonSerializer.Deserialize<StoredTokens>(await File.ReadAllTextAsync(FilePath)) ?? new StoredTokens();
        }
        finally { Gate.Release(); }
    }

    public async Task SaveAsync(StoredTokens tokens)
    {
        await Gate.WaitAsync();
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath)!);
            var temp = FilePath + ".tmp";
            await File.WriteAllTextAsync(temp, JsonSerializer.Serialize(tokens));
            File.Move(temp, FilePath, overwrite: true);
        }
        finally { Gate.Release(); }
    }
}
