/*
 * Passes credential and identity reads and writes straight through to the injected storage,
 * awaiting each call and adding no caching, validation or events. The save methods take non-null
 * records, though the storage contract also accepts null.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Security.Claims;
using System.Threading.Tasks;
using Duende.IdentityModel.OidcClient;

namespace DorvoZa.Identity;

public sealed class UserClient
{
    private IPublisher _publisher;
    private IUserStorage _storage;
    public UserClient(IPublisher publisher, IUserStorage storage)
    {
        _publisher = publisher;
        _storage = storage;
    }

    public async Task SaveUserCredential(StoredUserCredential credential)
    {
        await _storage.SaveCredential(credential);
    }

    public async Task SaveUserId(StoredUserId userId)
    {
        await _storage.SaveUserId(userId);
    }

    /// <summary>
    /// Returns null when storage holds no credential, so callers must handle that case.
    /// </summary>
    public async Task<StoredUserCredential?> CurrentUserCredential()
    {
        return await _storage.GetCredential();
    }

    public async Task<StoredUserId?> CurrentUserId()
    {
        return await _storage.GetUserId();
    }
}
