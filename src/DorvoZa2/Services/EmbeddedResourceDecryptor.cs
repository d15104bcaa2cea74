/*
 * Reads an embedded resource whose first 16 bytes are the IV and the rest AES ciphertext, decrypts
 * it with a key rebuilt by XOR-ing two Base64-decoded parts, and returns UTF-8 text.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace DorvoZa2.Services;

public static class EmbeddedResourceDecryptor
{
    /// <summary>
    /// Joined with dots before the file name, so "a.bin" is looked up as
    /// DorvoZa2.Resources.Secrets.a.bin.
    /// </summary>
    private static readonly string[] ResourceNamespaceParts = { "DorvoZa2", "Resources", "Secrets" };
    private static readonly string KeyPartA = Convert.ToBase64String(Encoding.UTF8.GetBytes("KEY_PART_A_PLACEHOLDER_32_CHARS_"));
    private static readonly string KeyPartB = "KeyPartBPlaceholder0";

    // Key material
    private static byte[] GetKey()
    {
        // Mix: la clave real es A ^ B (bit a bit)
        var k1 = Convert.FromBase64String(KeyPartA);
        var k2 = Convert.FromBase64String(KeyPartB);
        var result = new byte[k1.Length];
        for (int i = 0; i < k1.Length; i++)
            result[i] = (byte)(k1[i] ^ k2[i % k2.Length]);
        return result;
    }

    public static string? Decrypt(string resourceFileName)
    {
        var assembly = Assembly.GetExecutingAssembly();
        string resourcePath = $"{ResourceNamespaceParts[0]}.{ResourceNamespaceParts[1]}.{ResourceNamespaceParts[2]}.{resourceFileName}";

        var stream = assembly.GetManifestResourceStream(resourcePath);
        // A missing resource yields null rather than an exception.
        if (stream == null) return null;

        using var ms = new MemoryStream();
        stream.CopyTo(ms);
        var fullData = ms.ToArray();

        // Extraer IV (primeros 16 bytes)
        var iv = new byte[16];
        Array.Copy(fullData, 0, iv, 0, 16);
        var cipher = new byte[fullData.Length - 16];
        Array.Copy(fullData, 16, cipher, 0, cipher.Length);

        using var aes = Aes.Create();
        // Aes accepts only 16, 24 or 32-byte keys, so this setter throws unless the XOR result has
        // one of those lengths.
        aes.Key = GetKey();
        aes.IV = iv;
        using var decrypt = aes.CreateDecryptor();
        var plain = decrypt.TransformFinalBlock(cipher, 0, cipher.Length);

        return Encoding.UTF8.GetString(plain);
    }
}
