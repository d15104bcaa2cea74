/*
 * Keeps pending device-authorization requests in memory, keyed by user code, and mirrors them to a
 * JSON file under the content root. Every public method first awaits a one-time lazy load that
 * reads the file and drops expired entries, then reads or changes the dictionary. Each change
 * rewrites the whole file. Items that expire after loading stay in memory, but lookups treat them
 * as absent.
 */
using System.Collections.Concurrent;
using Microsoft.AspNetCore.Hosting;

namespace DorvoZa.Identity;

public sealed class DeviceFlowStore(IWebHostEnvironment env)
{
    /// <summary>
    /// Case-insensitive keys back up the upper-casing done on every insert and lookup.
    /// </summary>
    private readonly ConcurrentDictionary<string, DeviceAuthorizationItem> _byUserCode = new(StringComparer.OrdinalIgnoreCase);
    private ConfigStore? _configStore;
    private bool _loaded;
    private readonly SemaphoreSlim _loadLock = new(1, 1);
    private readonly string _path = Path.Combine(env.ContentRootPath, "data", "device-codes.json");

    public void UseConfig(ConfigStore configStore)
    {
        _configStore = configStore;
    }

    public async Task<DeviceAuthorizationItem> CreateAsync(string userCode, int expiresInSeconds, string serverBaseUrl)
    {
        await EnsureLoadedAsync();
        var now = DateTimeOffset.UtcNow;
        // Two 32-character hex strings join into a 64-character device code drawn from 32 random
        // bytes.
        var deviceCode = Random32() + Random32();
        var item = new DeviceAuthorizationItem
        {
            DeviceCode = deviceCode,
            UserCode = userCode.ToUpperInvariant(),
            CreatedUtc = now,
            ExpiresUtc = now.AddSeconds(expiresInSeconds),
            LastPolledUtc = now,
            VerificationUri = serverBaseUrl.TrimEnd('/') + "/device",
            VerificationUriComplete = serverBaseUrl.TrimEnd('/') + "/device?user_code=" + Uri.EscapeDataString(userCode.ToUpperInvariant())
        };
        // An existing entry with the same user code is replaced rather than rejected.
        _byUserCode[item.UserCode] = item;
        await SaveAsync();
        return item;
    }

    public async Task<DeviceAuthorizationItem?> GetByUserCodeAsync(string userCode)
    {
        await EnsureLoadedAsync();
        var normalized = userCode.ToUpperInvariant();
        return _byUserCode.TryGetValue(normalized, out var item) && !item.IsExpired(DateTimeOffset.UtcNow) ? item : null;
    }

    public async Task<DeviceAuthorizationItem?> GetByDeviceCodeAsync(string deviceCode)
    {
        await EnsureLoadedAsync();
        // The dictionary is indexed only by user code, so finding a device code is a linear scan
        // over all entries.
        var item = _byUserCode.Values.FirstOrDefault(x => x.DeviceCode == deviceCode);
        return item is not null && !item.IsExpired(DateTimeOffset.UtcNow) ? item : null;
    }

    public async Task ApproveAsync(string userCode)
    {
        await EnsureLoadedAsync();
        // Here and in DenyAsync, an unknown or removed user code is ignored and nothing is saved.
        if (_byUserCode.TryGetValue(userCode.ToUpperInvariant(), out var item))
        {
            item.Status = "approved";
            await SaveAsync();
        }
    }

    public async Task DenyAsync(string userCode)
    {
        await EnsureLoadedAsync();
        if (_byUserCode.TryGetValue(userCode.ToUpperInvariant(), out var item))
        {
            item.Status = "denied";
            await SaveAsync();
        }
    }

    public async Task RemoveAsync(DeviceAuthorizationItem item)
    {
        await EnsureLoadedAsync();
        _byUserCode.TryRemove(item.UserCode, out _);
        await SaveAsync();
    }

    private async Task EnsureLoadedAsync()
    {
        // Unlocked fast path; the second check inside the lock stops two first callers from
        // loading twice.
        if (_loaded) return;
        await _loadLock.WaitAsync();
        try
        {
            if (_loaded) return;
            if (File.Exists(_path))
            {
                var doc = await IdentityJson.ReadJsonAsync<DeviceCodeFile>(_path);
                foreach (var item in doc?.Items ?? [])
                    _byUserCode[item.UserCode] = item;
            }
            // Pruning also saves, so the file loses expired entries on first load even when
            // nothing else changes.
            await PruneExpiredAsync();
            _loaded = true;
        }
        finally
        {
            _loadLock.Release();
        }
    }

    private async Task PruneExpiredAsync()
    {
        var now = DateTimeOffset.UtcNow;
        foreach (var key in _byUserCode.Where(kvp => kvp.Value.IsExpired(now)).Select(kvp => kvp.Key).ToArray())
            _byUserCode.TryRemove(key, out _);
        await SaveAsync();
    }

    private Task SaveAsync()
    {
        // Writes a snapshot of all current entries, ordered newest first by creation time.
        return IdentityJson.WriteJsonAsync(_path, new DeviceCodeFile { Items = _byUserCode.Values.OrderByDescending(x => x.CreatedUtc).ToArray() });
    }

    private static string Random32()
    {
        var bytes = new byte[16];
        System.Security.Cryptography.RandomNumberGenerator.Fill(bytes);
        // The 16 bytes become 32 uppercase hex characters.
        return Convert.ToHexString(bytes);
    }}
