namespace DorvoZa.Common;

/// <summary>
/// A string key-value store; the caller picks where the values live.
/// </summary>
public interface IKeyValueStorage
{
    /// <summary>Stores the value under the key; a null value is stored as null.</summary>
    void SetValue(string key, string? value);

    /// <summary>The stored value, or defaultValue when nothing is stored under the key.</summary>
    string? GetValue(string key, string? defaultValue);
}
