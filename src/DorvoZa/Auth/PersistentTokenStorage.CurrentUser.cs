/*
 * Keeps the signed-in user's access token, refresh token and a list of previously signed-in users
 * as JSON files. Each is backed by an in-memory copy that is filled on first read and replaced on
 * save. The constructor first moves token files from their legacy locations into the current ones,
 * so later reads only look at the current paths. Token members read and write without locking. The
 * previous-users list is guarded by a lock around the cache, with disk reads and writes done
 * outside it, and adding or removing a user changes the cached list and then rewrites the whole
 * file.
 */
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
    private readonly string _userTokenFilePath;
    // Legacy token files that may exist from earlier versions
    private readonly string _legacyTokenFilePath;
    private readonly string _legacyRefreshTokenFilePath;
    private AuthToken? _token;
    private AuthenticatorRefreshTokenResponse? _refreshToken;

    // In-memory cache of previously authenticated users.
    private PreviousUsers? _previousUsers;
    private readonly object _previousUsersLock = new();

    public PersistentTokenStorage()
    {
        _tokenFilePath = TokenStoragePaths.CurrentUserAccessTokenPath;
        _refreshTokenFilePath = TokenStoragePaths.CurrentUserRefreshTokenPath;
        _userTokenFilePath = TokenStoragePaths.PreviousUsersPath;
        _legacyRefreshTokenFilePath = TokenStoragePaths.LegacyDesktopRefreshTokenPath;
        _legacyTokenFilePath = TokenStoragePaths.LegacyDesktopAccessTokenPath;

        // A legacy file is moved only when the current file is absent, so an existing current
        // token is never overwritten; if the move throws, the error is logged, construction
        // continues and the legacy file stays in place, so the next instance tries the move again.
        if (File.Exists(_legacyRefreshTokenFilePath) && !File.Exists(_refreshTokenFilePath))
        {
            try
            {
                File.Move(_legacyRefreshTokenFilePath, _refreshTokenFilePath);
            }
            catch (Exception ex)
            {
                App._logger.Error($"Failed to migrate legacy desktop refresh token: {ex}");
            }
        }

        if (File.Exists(_legacyTokenFilePath) && !File.Exists(_tokenFilePath))
        {
            try
            {
                File.Move(_legacyTokenFilePath, _tokenFilePath);
            }
            catch (Exception ex)
            {
                App._logger.Error($"Failed to migrate legacy desktop access token: {ex}");
            }
        }
    }

    public string? Username { get; set; }

    public async Task<AuthToken?> GetTokenAsync(CancellationToken ct = default)
    {
        // The cached token wins over the file, so a file changed on disk after the first read is
        // not seen; if the file holds JSON null the cache stays empty and every call reads the
        // file again, while malformed JSON throws from the deserializer.
        if (_token is not null) return _token;
        if (!File.Exists(_tokenFilePath)) return null;
        var tokenJson = await File.ReadAllTextAsync(_tokenFilePath, ct);
        _token = JsonSerializer.Deserialize<AuthToken>(tokenJson);
        return _token;
    }

    public async Task SaveTokenAsync(AuthToken token, CancellationToken ct = default)
    {
        // The cache is set before writing, so if the write fails or is cancelled, later reads in
        // this instance return the new token while the file still holds the old one.
        _token = token;
        var tokenJson = JsonSerializer.Serialize(token, new JsonSerializerOptions { WriteIndented = true });
        await File.WriteAllTextAsync(_tokenFilePath, tokenJson, ct);
    }

    public Task RemoveTokenAsync(CancellationToken ct = default)
    {
        // Clearing the cache first means a later GetTokenAsync falls through to the file check and
        // returns null once the file is gone.
        _token = null;
        if (File.Exists(_tokenFilePath))
        {
            File.Delete(_tokenFilePath);
        }

        return Task.CompletedTask;
    }

    public async Task<AuthenticatorRefreshTokenResponse?> GetRefreshTokenAsync(CancellationToken ct = default)
    {
        // Same cache-then-file order as GetTokenAsync, applied to the refresh token file.
        if (_refreshToken is not null) return _refreshToken;
        if (!File.Exists(_refreshTokenFilePath)) return null;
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
    /// Returns the list of users who have been remembered on this machine.
    /// </summary>
    public async Task<List<PreviousUsersEntry>> GetPreviousUsersAsync(CancellationToken ct = default)
    {
        // The lock is held only to check the cache; the disk read happens outside it, and the
        // returned list is the cached one itself, so entries added or removed later appear in
        // lists already handed to callers.
        lock (_previousUsersLock)
        {
            if (_previousUsers is not null)
            {
                return _previousUsers.Entries;
            }
        }

        var deserialized = await ReadPreviousUsersFromDiskAsync(ct);

        lock (_previousUsersLock)
        {
            // The freshly read list replaces whatever is cached, so the last read to finish
            // decides the cached list.
            _previousUsers = deserialized;
            return _previousUsers.Entries;
        }
    }

    /// <summary>
    /// Synchronous accessor.  If the cache hasn't been populated yet this will read
    /// from disk synchronously on the calling thread.
    /// </summary>
    public List<PreviousUsersEntry> GetPreviousUsers()
    {
        lock (_previousUsersLock)
        {
            if (_previousUsers is not null)
            {
                return _previousUsers.Entries;
            }
        }

        // Same pattern as GetPreviousUsersAsync but blocking: on a cold cache the file is read on
        // the caller's thread.
        var deserialized = ReadPreviousUsersFromDisk();

        lock (_previousUsersLock)
        {
            _previousUsers = deserialized;
            return _previousUsers.Entries;
        }
    }

    /// <summary>
    /// Adds or updates a user in the remembered users list and persists the
    /// list to disk. Pass <c>clientId: null</c> to remember a user without
    /// changing or setting a client id.
    /// </summary>
    public async Task AddOrUpdatePreviousUserAsync(string username, string? clientId, CancellationToken ct = default)
    {
        var previousUsers = await GetPreviousUsersAsync(ct);

        lock (_previousUsersLock)
        {
            // Usernames match case-insensitively, so updating "alice" after "Alice" was stored
            // changes the existing entry and keeps its original spelling.
            var existing = previousUsers.FirstOrDefault(e => string.Equals(e.Username, username, StringComparison.OrdinalIgnoreCase));
            if (existing is not null)
            {
                // A null clientId leaves the stored one untouched, whereas a new entry simply
                // records null.
                if (clientId is not null)
                {
                    existing.ClientId = clientId;
                }

                existing.LastLoginUtc = DateTimeOffset.UtcNow;
            }
            else
            {
                previousUsers.Add(new PreviousUsersEntry
                {
                    Username = username,
                    ClientId = clientId,
                    LastLoginUtc = DateTimeOffset.UtcNow,
                });
            }
        }

        // The save runs outside the lock and writes whatever the cache holds at that moment,
        // including changes made by other callers.
        await SavePreviousUsersAsync(ct);
    }

    public Task RemovePreviousUserAsync(string username, CancellationToken ct = default)
    {
        lock (_previousUsersLock)
        {
            // Unlike the getters, the cold read here happens inside the lock, so the file is read
            // synchronously while other list callers wait.
            if (_previousUsers is null)
            {
                _previousUsers = ReadPreviousUsersFromDisk();
            }

            if (_previousUsers is null)
            {
                return Task.CompletedTask;
            }

            // Every entry whose name differs from username only in case is dropped; removing a
            // name that is absent still rewrites the file.
            _previousUsers.Entries.RemoveAll(e => string.Equals(e.Username, username, StringComparison.OrdinalIgnoreCase));
        }

        return SavePreviousUsersAsync(ct);
    }

    private PreviousUsers ReadPreviousUsersFromDisk()
    {
        // A missing file yields an empty list, which the callers then cache like any loaded list.
        if (!File.Exists(_userTokenFilePath)) return new PreviousUsers();

        // Malformed JSON yields an empty list, so a damaged file is silently replaced on the next
        // save; file I/O errors propagate so that nothing is cached.
        try
        {
            var json = File.ReadAllText(_userTokenFilePath);
            var deserialized = JsonSerializer.Deserialize<PreviousUsers>(json);
            return deserialized ?? new PreviousUsers();
        }
        catch (Exception ex) when (ex is not IOException)
        {
            return new PreviousUsers();
        }
    }

    private async Task<PreviousUsers> ReadPreviousUsersFromDiskAsync(CancellationToken ct)
    {
        if (!File.Exists(_userTokenFilePath)) return new PreviousUsers();

        // Same recovery as the synchronous reader; cancellation also propagates, so that nothing
        // is cached.
        try
        {
            var userTokenJson = await File.ReadAllTextAsync(_userTokenFilePath, ct);
            var deserialized = JsonSerializer.Deserialize<PreviousUsers>(userTokenJson);
            return deserialized ?? new PreviousUsers();
        }
        catch (Exception ex) when (ex is not OperationCanceledException and not IOException)
        {
            return new PreviousUsers();
        }
    }

    private async Task SavePreviousUsersAsync(CancellationToken ct)
    {
        PreviousUsers? snapshot;
        lock (_previousUsersLock)
        {
            snapshot = _previousUsers;
        }

        // Nothing is written while no list has been loaded into the cache.
        if (snapshot is null) return;

        // The whole list is serialized and overwrites the file on each save.
        var userTokenJson = JsonSerializer.Serialize(snapshot, new JsonSerializerOptions { WriteIndented = true });
        await File.WriteAllTextAsync(_userTokenFilePath, userTokenJson, ct);
    }

    /// <summary>
    /// Clears any refresh tokens stored for a different username than the current one
    /// </summary>
    /// <param name="currentUsername">The username of the currently logged-in user</param>
    public async Task ClearDifferentUserRefreshTokensAsync(string? currentUsername, CancellationToken ct = default)
    {
        var refreshToken = await GetRefreshTokenAsync(ct);
        // The stored name is compared with exact, case-sensitive equality, so a stored "Alice"
        // against a current "alice" or a null current name removes the token, while a token with
        // no stored name is kept.
        if (refreshToken?.UserName is not null && refreshToken.UserName != currentUsername)
        {
            await RemoveRefreshTokenAsync(ct);
        }
    }
}
