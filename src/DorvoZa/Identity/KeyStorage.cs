/*
 * Stores a refresh token and a dictionary of authentication tokens as JSON text in the injected
 * key-value store, and reads back the refresh token or only the "access_token" entry of the
 * dictionary. Each getter builds its key from the class name and the matching setter's name, so
 * the setter and getter agree on "KeyStorage:SetRefreshToken" or
 * "KeyStorage:SetAuthenticationTokens". Passing null to a setter stores null, and the getters then
 * return null.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using DorvoZa.Common;

namespace DorvoZa.Identity;

public class KeyStorage
{
    private readonly GuestClient Http;
    private readonly IKeyValueStorage storage;

    public KeyStorage(GuestClient http, IKeyValueStorage storage)
    {
        Http = http;
        this.storage = storage;
    }

    public void SetRefreshToken([MaybeNull] string value)
    {
        // The string is stored as a JSON string literal with quotes and escapes, so
        // GetRefreshToken must deserialize it rather than return the raw stored text.
        storage.SetValue(nameof(KeyStorage) + ":" + nameof(SetRefreshToken),
                      value is null ? null : JsonSerializer.Serialize(value));
    }

    public void SetAuthenticationTokens([MaybeNull] IDictionary<string, string> value)
    {
        if (value is null)
            storage.SetValue(nameof(KeyStorage) + ":" + nameof(SetAuthenticationTokens), null);
        else
        {
            storage.SetValue(nameof(KeyStorage) + ":" + nameof(SetAuthenticationTokens),
                          JsonSerializer.Serialize(value));
        }
    }

    public string? GetAccessToken()
    {
        var authTokensData = storage.GetValue(nameof(KeyStorage) + ":" + nameof(SetAuthenticationTokens), null);
        if (authTokensData is null) return null;

        // A stored JSON literal null deserializes to null here, which ends as a null access token.
        var tokens = JsonSerializer.Deserialize<IDictionary<string, string>>(authTokensData);
        if (tokens is null)
            return null;
        // A dictionary without an "access_token" entry, such as one holding only a refresh_token,
        // yields null rather than throwing.
        if (!tokens.TryGetValue("access_token", out var accessToken))
            return null;
        return accessToken;
    }

    public string? GetRefreshToken()
    {
        var data = storage.GetValue(nameof(KeyStorage) + ":" + nameof(SetRefreshToken), null);
        return data is null ? null : JsonSerializer.Deserialize<string>(data);
    }
}
