/*
 * Stores the access token and refresh token as indented JSON files in a DorvoZa-SMU folder under
 * the application's base directory, each with an in-memory copy that is loaded on first read, set
 * on save and cleared on removal. Reads prefer the cached copy, so the file is consulted only
 * while the cache is empty.
 */
using System.Security.Cryptography;
using System.Text.Json;
using DorvoZa.Auth.Models;
using Duende.IdentityModel.OidcClient;

namespace DorvoZa.Auth;

/// <summary>
/// Simple token storage that persists tokens to disk between sessions
/// </summary>
public class PersistentTokenStorage
{
    private readonly string _tokenFilePath;
    private readonly string _refreshTokenFilePath;
    private AuthToken? _token;
    private AuthenticatorRefreshTokenResponse? _refreshToken;

    public PersistentTokenStorage()
    {
        // The folder sits beside the application binaries; CreateDirectory does nothing when it
        // already exists, so repeated construction leaves it as is.
        var bunnyFolder = Path.Combine(AppContext.BaseDirectory, "DorvoZa-SMU");
        Directory.CreateDirectory(bunnyFolder);

        _tokenFilePath = Path.Combine(bunnyFolder, "auth-token.json");
        _refreshTokenFilePath = Path.Combine(bunnyFolder, "refresh-token.json");
    }

    public string? Username { get; set; }

    public async Task<AuthToken?> GetTokenAsync(CancellationToken ct = default)
    {
        // When the file is missing _token is still null here, so null is returned; JSON null in
        // the file also leaves the cache empty, so the next call reads the file again.
        if (_token is not null) return _token;
        if (!File.Exists(_tokenFilePath)) return _token;
        var tokenJson = await File.ReadAllTextAsync(_tokenFilePath, ct);
        _token = JsonSerializer.Deserialize<AuthToken>(tokenJson);
        return _token;
    }

    public async Task SaveTokenAsync(AuthToken token, CancellationToken ct = default)
    {
        // The cache is updated before the write, so a failed or cancelled write leaves this
        // instance returning the new token while the file keeps the old one.
        _token = token;
        var tokenJson = JsonSerializer.Serialize(token, new JsonSerializerOptions { WriteIndented = true });
        await File.WriteAllTextAsync(_tokenFilePath, tokenJson, ct);
    }

    public Task RemoveTokenAsync(CancellationToken ct = default)
    {
        // The cache is cleared either way, and deleting only an existing file makes removal a
        // no-op when nothing was saved.
        _token = null;
        if (File.Exists(_tokenFilePath))
        {
            File.Delete(_tokenFilePath);
        }

        return Task.CompletedTask;
    }

    public async Task<AuthenticatorRefreshTokenResponse?> GetRefreshTokenAsync(CancellationToken ct = default)
    {
        if (_refreshToken is not null) return _refreshToken;
        if (!File.Exists(_refreshTokenFilePath)) return _refreshToken;
        var refreshTokenJson = await File.ReadAllTextAsync(_refreshTokenFilePath, ct);
        _refreshToken = JsonSerializer.Deserialize<AuthenticatorRefreshTokenResponse>(refreshTokenJson);
        return _refreshToken;
    }

    public async Task SaveRefreshTokenAsync(AuthenticatorRefreshTokenResponse refreshTokenResponse, CancellationToken ct = default)
    {
        _refreshToken = refreshTokenResponse;
        var refreshTokenJson = JsonSerializer.Serialize(refreshTokenResponse, new JsonSerializerOptions { WriteIndented = true });
        await File.WriteAllTextAsync(_refreshTokenFilePath, refreshTokenJson, ct);
    }

    public Task RemoveRefreshTokenAsync(CancellationToken ct = default)
    {
        _refreshToken = null;
        if (File.Exists(_refreshTokenFilePath))
        {
            File.Delete(_refreshTokenFilePath);
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Clears any refresh tokens stored for a different username than the current one
    /// </summary>
    /// <param name="currentUsername">The username of the currently logged-in user</param>
    public async Task ClearDifferentUserRefreshTokensAsync(string? currentUsername, CancellationToken ct = default)
    {
        var refreshToken = await GetRefreshTokenAsync(ct);
        // Exact, case-sensitive comparison: a stored "Alice" against a current "alice" or a null
        // username deletes the refresh token, while a token with no stored name is kept.
        if (refreshToken?.UserName is not null && refreshToken.UserName != currentUsername)
        {
            await RemoveRefreshTokenAsync(ct);
        }
    }
}
