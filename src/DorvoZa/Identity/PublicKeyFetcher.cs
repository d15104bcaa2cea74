using System.Net.Http;
using System.Security.Cryptography;
using System.Text.Json;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.Identity;

public static class PublicKeyFetcher
{
    /// <summary>
    /// Fetches the active public key from the DorvoZa Identity JWKS endpoint and
    /// writes it as XML to outputPath (compatible with rsa.ToXmlString(false) format).
    /// Fails if a file already exists at outputPath.
    /// </summary>
    public static async Task FetchAsync(HttpClient client, string baseUrl, string outputPath)
    {
        // The file check comes before the request, so nothing is fetched when the output already
        // exists.
        if (File.Exists(outputPath))
            throw new IOException($"'{outputPath}' already exists. Remove it first to re-fetch.");

        HttpResponseMessage resp = await client.GetAsync(
            $"{baseUrl.TrimEnd('/')}/api/v1/auth/public-key");

        resp.EnsureSuccessStatusCode();

        string json = await resp.Content.ReadAsStringAsync();
        using JsonDocument doc = JsonDocument.Parse(json);

        JsonElement keys = doc.RootElement.GetProperty("keys");
        if (keys.GetArrayLength() == 0)
            throw new InvalidOperationException("JWKS endpoint returned no keys.");

        // Only the first key in the set is used, whatever its kid.
        JsonElement key = keys[0];
        // JWKS carries e and n as base64url.
        byte[] exponent = Base64UrlEncoder.DecodeBytes(key.GetProperty("e").GetString()!);
        byte[] modulus  = Base64UrlEncoder.DecodeBytes(key.GetProperty("n").GetString()!);

        using RSA rsa = RSA.Create();
        // Only the exponent and modulus are imported, so the XML written below holds the public
        // key alone.
        rsa.ImportParameters(new RSAParameters { Exponent = exponent, Modulus = modulus });

        File.WriteAllText(outputPath, rsa.ToXmlString(false));
    }
}
