using System.Text;

namespace DorvoZa.Identity;

public static class StringBytesExtensions
{
    /// <summary>The UTF-16 (little-endian, no byte order mark) bytes of the text.</summary>
    public static byte[] ToUTF16Bytes(this string text) => Encoding.Unicode.GetBytes(text);
}
