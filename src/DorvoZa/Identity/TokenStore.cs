/*
 * Writes the refresh token, the access token and a UTC timestamp as JSON. It XORs the bytes with a
 * SHA-256 digest of IdentityConfig.EncryptionKey and saves them to a single file. Loading reverses
 * the XOR and returns only refresh_token.
 */
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.Identity;

/// <summary>
/// Persists OIDC refresh tokens across app restarts using a simple XOR-based obfuscation so
/// the token isn't stored in plaintext on the local disk. This is not a strong encryption.
/// </summary>
public class TokenStore
{
    private readonly string m_storePath;
    private readonly byte[] m_obfKey;

    public TokenStore(string storePath)
    {
        m_storePath = storePath;
        // The 32-byte digest repeats across the payload. For example, byte 40 is combined with key
        // byte 40 % 32 = 8.
        m_obfKey = SHA256.HashData(Encoding.UTF8.GetBytes(IdentityConfig.EncryptionKey));
    }

    public void SaveRefreshToken(string refreshToken, string? accessToken)
    {
        string payload = JsonSerializer.Serialize(new
        {
            refresh_token = refreshToken,
            access_token = accessToken,
            saved_at = DateTime.UtcNow,
        });

        byte[] raw = Encoding.UTF8.GetBytes(payload);

        int i = 0;
        while (i < raw.Length)
        {
            raw[i] ^= m_obfKey[i % m_obfKey.Length];
            i++;
        }

        File.WriteAllBytes(m_storePath, raw);
    }

    public string? LoadRefreshToken()
    {
        if (!File.Exists(m_storePath))
        {
            return null;
        }

        // XOR is its own inverse, so the same loop decodes. A wrong key or a corrupted file yields
        // invalid JSON, which the catch turns into null.
        try
        {
            byte[] raw = File.ReadAllBytes(m_storePath);

            for (int i = 0; i < raw.Length; i++)
            {
                raw[i] ^= m_obfKey[i % m_obfKey.Length];
            }

            string json = Encoding.UTF8.GetString(raw);
            JsonDocument doc = JsonDocument.Parse(json);

            return doc.RootElement.TryGetProperty("refresh_token", out var val) ? val.GetString() : null;
        }
        catch
        {
            return null;
        }
    }

    public void ClearRefreshToken()
    {
        try
        {
            // File.Delete does not throw for a missing file, so clearing twice does no harm.
            File.Delete(m_storePath);
        }
        catch { }
    }
}
