using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using DorvoZa.Identity.Os;
using DorvoZa.Identity.Protocol;
using Microsoft.IdentityModel.Tokens;
using Org.BouncyCastle.Crypto.Signers;

namespace DorvoZa.Identity.Security;

/// <summary>
/// Re-signs the provider's identity token with the broker's Ed25519 key (EdDSA JWT, issuer = the
/// broker) so children can check it against /jwks.json, and persists the token set.
/// </summary>
public sealed class TokenVerifier(RefreshKeyProvider keys, Protocol.TokenStore store)
{
    public async Task<(string signed, long exp)> SignAndPersistAsync(string idToken, string accessToken, string? refreshToken)
    {
        var parts = idToken.Split('.');
        if (parts.Length < 2) throw new ArgumentException("identity token is not a JWT", nameof(idToken));
        var claims = JsonNode.Parse(Base64UrlEncoder.Decode(parts[1]))!.AsObject();

        var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        var exp = (long?)claims["exp"] ?? now + 3600;
        var (hmacKey, epoch) = keys.GetHmacKey();
        claims["iss"] = IpcEndpoints.GetBaseUrl();
        claims["iat"] = now;
        claims["exp"] = exp;
        claims["jti"] = Base64UrlEncoder.Encode(HMACSHA256.HashData(hmacKey, Encoding.UTF8.GetBytes($"{epoch}.{claims["sub"]}.{now}")));

        var (kid, key) = keys.GetSigningKey();
        var header = new JsonObject { ["alg"] = "EdDSA", ["typ"] = "JWT", ["kid"] = kid };
        var signingInput = Base64UrlEncoder.Encode(header.ToJsonString()) + "." + Base64UrlEncoder.Encode(claims.ToJsonString());
        var signer = new Ed25519Signer();
        signer.Init(true, key);
        var input = Encoding.ASCII.GetBytes(signingInput);
        signer.BlockUpdate(input, 0, input.Length);
        var signed = signingInput + "." + Base64UrlEncoder.Encode(signer.GenerateSignature());

        var tokens = await store.LoadAsync();
        await store.SaveAsync(tokens with
        {
            IdToken = signed,
            AccessToken = accessToken,
            AccessExpUnix = exp,
            RefreshToken = refreshToken ?? tokens.RefreshToken
        });
        return (signed, exp);
    }

    public Task<object> GetJwksAsync()
    {
        var (kid, key) = keys.GetSigningKey();
        object jwks = new
        {
            keys = new[]
            {
                new { kty = "OKP", crv = "Ed25519", use = "sig", alg = "EdDSA", kid, x = Base64UrlEncoder.Encode(key.GeneratePublicKey().GetEncoded()) }
            }
        };
        return Task.FromResult(jwks);
    }
}
