using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;

namespace DorvoZa.Util;

/// <summary>
/// Named byte contents that the local callback hosts (<c>ProtectedCallback</c>, <c>VerifyToken</c>) read, and a
/// holder that wipes the two contents it is given when it is disposed.
/// </summary>
public sealed class ContentExtension : IDisposable
{
    /// <summary>The contents by name ("token", "editor", "bytes", "content", "prefix2", ...), filled by the caller.</summary>
    public static ConcurrentDictionary<string, byte[]> Bytes { get; } = new();

    private readonly byte[] _bytes;
    private readonly byte[] _content;

    public ContentExtension(byte[] bytes, byte[] content)
    {
        _bytes = bytes;
        _content = content;
    }

    /// <summary>Overwrites both contents with zeros.</summary>
    public void Dispose()
    {
        CryptographicOperations.ZeroMemory(_bytes);
        CryptographicOperations.ZeroMemory(_content);
    }

    /// <summary>RFC 4648 Base32 (upper case, '=' padded) of the UTF-8 bytes of the text.</summary>
    public static string Base32(string text)
    {
        const string alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";
        byte[] data = Encoding.UTF8.GetBytes(text);
        var result = new StringBuilder((data.Length + 4) / 5 * 8);
        int buffer = 0, bits = 0;
        foreach (byte b in data)
        {
            buffer = (buffer << 8) | b;
            bits += 8;
            while (bits >= 5)
            {
                result.Append(alphabet[(buffer >> (bits - 5)) & 31]);
                bits -= 5;
            }
        }
        if (bits > 0)
            result.Append(alphabet[(buffer << (5 - bits)) & 31]);
        while (result.Length % 8 != 0)
            result.Append('=');
        return result.ToString();
    }
}
