/*
 * Saves and loads StoredTokens as AES-GCM encrypted JSON in a per-user application data folder,
 * with a random 32-byte key kept in a file in the same folder. Save serializes then encrypts; Load
 * decrypts then deserializes, and any failure on the way clears storage and returns null. Encrypt
 * and Decrypt share DeriveKey and the nonce, tag, cipher byte layout.
 */
using System.Security.Cryptography;
using System.Text.Json;
using DorvoZa.Identity.Data.Db;
using DorvoZa.Identity.Models;

namespace DorvoZa.Identity.Services;

/// <summary>
/// Persists auth tokens in the user's application data folder
/// using AES-GCM encryption.
/// </summary>
public class TokenStorageService
{
    /// <summary>
    /// Both the token file and the key file live in this directory, so Clear removes them together.
    /// </summary>
    private static readonly string StorageDir =
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DorvoZa", "compliance");

    private static readonly string StoragePath =
        Path.Combine(StorageDir, "DorvoZaReport.Identity.json");

    public void Save(StoredTokens tokens)
    {
        Directory.CreateDirectory(StorageDir);
        var json = JsonSerializer.Serialize(tokens);
        var encrypted = Encrypt(json);
        File.WriteAllBytes(StoragePath, encrypted);
    }

    public StoredTokens? Load()
    {
        // Returns null without creating anything when no token file exists.
        if (!File.Exists(StoragePath)) return null;
        try
        {
            var encrypted = File.ReadAllBytes(StoragePath);
            var json = Decrypt(encrypted);
            // Bad key, altered bytes, a file shorter than nonce plus tag, or invalid JSON all
            // throw and land in the catch.
            return JsonSerializer.Deserialize<StoredTokens>(json);
        }
        catch
        {
            // Corrupted or tampered — treat as no tokens
            Clear();
            return null;
        }
    }

    public void Clear()
    {
        if (File.Exists(StoragePath))
            File.Delete(StoragePath);
        // Deleting the directory also deletes the key, so the next Save generates a fresh key.
        if (Directory.Exists(StorageDir))
            Directory.Delete(StorageDir, recursive: true);
    }

    // ─── AES-GCM encryption using a random per-user key stored beside the tokens ───

    private static readonly string KeyPath =
        Path.Combine(StorageDir, "DorvoZaReport.Identity.key");

    /// <summary>
    /// Reuses the existing key file or creates a new random 256-bit key the first time.
    /// </summary>
    private static byte[] DeriveKey()
    {
        if (File.Exists(KeyPath)) return File.ReadAllBytes(KeyPath);
        Directory.CreateDirectory(StorageDir);
        var key = RandomNumberGenerator.GetBytes(32);
        // The empty file is created first so that on non-Windows systems the owner-only mode is
        // set before the key bytes are written.
        File.WriteAllBytes(KeyPath, Array.Empty<byte>());
        if (!OperatingSystem.IsWindows())
            File.SetUnixFileMode(KeyPath, UnixFileMode.UserRead | UnixFileMode.UserWrite);
        File.WriteAllBytes(KeyPath, key);
        return key;
    }

    private static byte[] Encrypt(string plaintext)
    {
        var key = DeriveKey();
        // A fresh random nonce per save; the maximum nonce size is 12 bytes and the maximum tag
        // size is 16.
        var nonce = RandomNumberGenerator.GetBytes(AesGcm.NonceByteSizes.MaxSize);
        var plain = System.Text.Encoding.UTF8.GetBytes(plaintext);
        var cipher = new byte[plain.Length];
        var tag = new byte[AesGcm.TagByteSizes.MaxSize];

        using var aes = new AesGcm(key, AesGcm.TagByteSizes.MaxSize);
        aes.Encrypt(nonce, plain, cipher, tag);

        // Layout: [nonce][tag][cipher]
        var result = new byte[nonce.Length + tag.Length + cipher.Length];
        nonce.CopyTo(result, 0);
        tag.CopyTo(result, nonce.Length);
        cipher.CopyTo(result, nonce.Length + tag.Length);
        return result;
    }

    private static string Decrypt(byte[] data)
    {
        var key = DeriveKey();
        int nonceLen = AesGcm.NonceByteSizes.MaxSize;
        int tagLen = AesGcm.TagByteSizes.MaxSize;

        // Slices the layout written by Encrypt: bytes 0 to 11 are the nonce, 12 to 27 the tag and
        // the rest the cipher.
        var nonce = data[..nonceLen];
        var tag = data[nonceLen..(nonceLen + tagLen)];
        var cipher = data[(nonceLen + tagLen)..];
        var plain = new byte[cipher.Length];

        using var aes = new AesGcm(key, tagLen);
        // Throws when the tag does not match the key and data, which Load treats as corrupted
        // storage.
        aes.Decrypt(nonce, cipher, tag, plain);
        return System.Text.Encoding.UTF8.GetString(plain);
    }
}
