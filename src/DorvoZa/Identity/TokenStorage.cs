/*
 * Holds one token dictionary per storage key in a static ConcurrentDictionary shared by every
 * thread of the process, so its contents last only as long as the process does.
 */
namespace DorvoZa.Identity;

using System.Collections.Concurrent;
using System.Collections.Generic;

public static class TokenStorage
{
    private static readonly ConcurrentDictionary<string, IDictionary<string, string>> Storages = new();

    public static bool Set(string storageKey, IDictionary<string, string> authenticationResult)
    {
        // Replaces any entry already under the key and keeps the caller's dictionary reference;
        // the method returns true in every case.
        Storages[storageKey] = authenticationResult;
        return true;
    }

    public static IDictionary<string, string>? Get(string storageKey)
    {
        return Storages.TryGetValue(storageKey, out var result) ? result : null;
    }
}
