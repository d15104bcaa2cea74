using System;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.Identity;

public static class DorvoZaTokenFactory
{
    /// <summary>
    /// Issues an RS256 JWT signed with the private key.
    /// </summary>
    public static string IssueToken(
        string keyId,
        string privateKeyXml,
        string subject,
        string issuer,
        string audience,
        TimeSpan lifetime)
    {
        using RSA rsa = RSA.Create();
        // This expects the RSAKeyValue XML that GenerateKey writes.
        rsa.FromXmlString(privateKeyXml);

        SigningCredentials credentials = new(
            new RsaSecurityKey(rsa) { KeyId = keyId }, SecurityAlgorithms.RsaSha256)
        {
            // Provider caching is off because the RSA instance is disposed when this method
            // returns. A cached provider would outlive its key.
            CryptoProviderFactory = new CryptoProviderFactory { CacheSignatureProviders = false },
        };

        return new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
        {
            Subject = new System.Security.Claims.ClaimsIdentity(
            [
                new System.Security.Claims.Claim(JwtRegisteredClaimNames.Sub, subject),
                new System.Security.Claims.Claim(JwtRegisteredClaimNames.Jti, Guid.NewGuid().ToString()),
            ]),
            Issuer = issuer,
            Audience = audience,
            Expires = DateTime.UtcNow.Add(lifetime),
            SigningCredentials = credentials,
        });
    }

    /// <summary>
    /// Generates a new RSA key pair and writes:
    ///   {outputPath}            private key (XML, RSAKeyValue format)
    ///   {outputPath}.public.xml public key
    ///   {outputPath}.kid        key ID string
    /// </summary>
    public static void GenerateKey(string outputPath, int keySize = 2048)
    {
        string fullPath = Path.GetFullPath(outputPath);
        string dir = Path.GetDirectoryName(fullPath)!;
        if (!Directory.Exists(dir))
        {
            string relativePath = Path.GetRelativePath(Environment.CurrentDirectory, dir);
            throw new DirectoryNotFoundException(
                $"Directory '{relativePath}' does not exist. Create it first.");
        }
        // Only the private key file blocks regeneration. The .public.xml and .kid files are
        // overwritten if they already exist.
        if (File.Exists(fullPath))
            throw new IOException($"'{outputPath}' already exists. Remove it first to regenerate.");

        using RSA rsa = RSA.Create(keySize);
        // The private key is written first. Once it exists, later runs refuse to regenerate.
        File.WriteAllText(fullPath, rsa.ToXmlString(includePrivateParameters: true));
        File.WriteAllText(fullPath + ".public.xml", rsa.ToXmlString(includePrivateParameters: false));
        // The key ID is a random GUID, unrelated to the key material.
        File.WriteAllText(fullPath + ".kid", Guid.NewGuid().ToString());
    }

    /// <summary>
    /// Registers a user in the DorvoZa-Identity backend.
    /// Role is determined server-side (bootstrap vs invite).
    /// </summary>
    public static async Task<int> RegisterAsync(
        HttpClient client,
        string baseUrl,
        string email,
        string username,
        string password,
        string? displayName)
    {
        // A null naming policy keeps the property names exactly as written. A null displayName is
        // sent as JSON null.
        var body = JsonSerializer.Serialize(
            new { email, username, displayName, password },
            new JsonSerializerOptions { PropertyNamingPolicy = null });

        HttpResponseMessage resp = await client.PostAsync(
            $"{baseUrl.TrimEnd('/')}/api/v1/auth/register",
            new StringContent(body, Encoding.UTF8, "application/json"));

        // Only the status code is returned. Non-success codes do not throw.
        return (int)resp.StatusCode;
    }

    /// <summary>
    /// Sends an invite to the given email address. The server sends a registration
    /// link to that address; the caller does not receive the token directly.
    /// </summary>
    public static async Task<int> InviteAsync(
        HttpClient client,
        string baseUrl,
        string jwt,
        string email)
    {
        using var req = new HttpRequestMessage(
            HttpMethod.Post, $"{baseUrl.TrimEnd('/')}/api/v1/auth/invite");
        // The Authorization header is added only when a token is given. Otherwise the request goes
        // out unauthenticated.
        if (jwt is not null) req.Headers.TryAddWithoutValidation("Authorization", $"Bearer {jwt}");
        req.Content = new StringContent(
            JsonSerializer.Serialize(new { email }),
            Encoding.UTF8, "application/json");

        return (int)(await client.SendAsync(req)).StatusCode;
    }
}
