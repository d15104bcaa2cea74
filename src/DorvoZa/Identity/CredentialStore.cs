/*
 * Stores StoredCredentials as indented JSON in one file, by default under the user's local
 * application data folder. LoadAsync turns a missing or unreadable file into null, SaveAsync
 * rewrites the whole file, and Delete removes it.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace DorvoZa.Identity;

/// <summary>
/// Persists Bubble access/refresh tokens in AppData\Local\DorvoZa\credentials.json
/// so the user isn't re-authenticating every launch.
/// </summary>
public sealed class CredentialStore
{
    private readonly string _path;

    public CredentialStore(string? path = null)
    {
        // A non-null path replaces the default location entirely.
        _path = path ?? Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "DorvoZa", "credentials.json");
    }

    public async Task<StoredCredentials?> LoadAsync(CancellationToken ct = default)
    {
        if (!File.Exists(_path)) return null;
        try
        {
            await using var stream = File.OpenRead(_path);
            return await JsonSerializer.DeserializeAsync<StoredCredentials>(stream, cancellationToken: ct);
        }
        catch
        {
            // Any exception during open or parse, bad JSON included, yields null instead of
            // propagating.
            return null; // corrupt file is treated as not-logged-in
        }
    }

    public async Task SaveAsync(StoredCredentials creds, CancellationToken ct = default)
    {
        var dir = Path.GetDirectoryName(_path);
        // The folder is created first because File.Create fails when it is missing; a bare file
        // name gives an empty directory and skips this.
        if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
        // File.Create truncates an existing file, so every save replaces all stored fields.
        await using var stream = File.Create(_path);
        await JsonSerializer.SerializeAsync(stream, creds,
            new JsonSerializerOptions { WriteIndented = true }, ct);
    }

    public void Delete()
    {
        // Failures while deleting are swallowed, so sign-out never throws from here.
        try { if (File.Exists(_path)) File.Delete(_path); }
        catch { /* best-effort */ }
    }
}
