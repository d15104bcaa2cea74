using System.Text;

namespace BravoNo.Identity.Server.Encryption;

/// <summary>
/// XORs UTF-8 bytes with the repeating key and Base64-encodes the result.
/// </summary>
public class XorEncryptor(string key) : IEncryptor
{
    /// <param name="plaintext">Plain text</param>
    /// <returns>Base64 encrypted data</returns>
    public string Encrypt(string plaintext)
    {
        var bytes = Encoding.UTF8.GetBytes(plaintext);
        return Convert.ToBase64String(Crypt(bytes));
    }

    /// <param name="ciphertext">Base64 encrypted data</param>
    /// <returns>Decrypted text</returns>
    public string? Decrypt(string ciphertext)
    {
        // Throws FormatException when the input is not valid Base64.
        var bytes = Convert.FromBase64String(ciphertext);
        return Encoding.UTF8.GetString(Crypt(bytes));
    }

    /// <param name="bytes">All bytes UTF-8 encoded strings</param>
    /// <returns>XORed data</returns>
    private byte[] Crypt(byte[] bytes)
    {
        var keyBytes = Encoding.UTF8.GetBytes(key);
        
        var result = new byte[bytes.Length];
        for (var i = 0; i < bytes.Length; i++)
        {
            // XOR undoes itself, so Encrypt and Decrypt share this routine, e.g. 0x41 ^ 0x20 =
            // 0x61 and 0x61 ^ 0x20 = 0x41.
            result[i] = (byte) (bytes[i] ^ keyBytes[i % key.Length]);
        }
        
        return result;
    }
}
