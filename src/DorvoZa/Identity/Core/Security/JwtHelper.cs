/*
 * Validates an ID token against the signing keys that its issuer publishes through OpenID Connect
 * discovery, and returns a JwtValidationResult. ValidateIdentityToken parses the token, fetches
 * the issuer's discovery document, converts its keys and hands them to Validate. Validate checks
 * the token with JsonWebTokenHandler and adds any token claims the validated identity lacks. Any
 * exception along the way becomes a failure result that carries the exception text.
 */
using System.Collections.Concurrent;
using System.IdentityModel.Tokens.Jwt;
using System.Net.Http;
using System.Security.Claims;
using System.Text.Json;
using Duende.IdentityModel;
using Duende.IdentityModel.Client;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Protocols;
using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.Identity.Core.Security;

/// <summary>
/// JWT 驗證輔助類別
/// 使用 Discovery + SecurityTokenValidator 進行 ID Token 驗證
/// 支援所有 RFC 規範的 claims（包含自訂的 x-h2, x-h3 等）
/// </summary>
public class JwtHelper
{
    public static JwtValidationResult ValidateIdentityToken(string jwt, string issuer, string audience)
    {
        try
        {
            // Parsing throws on malformed input, so such tokens go to the catch before any network
            // call is made.
            var jwtHandler = new JwtSecurityTokenHandler();
            jwtHandler.MapInboundClaims = false; // 不對應內容中的名稱
            var token = jwtHandler.ReadJwtToken(jwt);


            var client = new HttpClient();

            // Blocks until discovery completes; the null-forgiving KeySet below only silences the
            // compiler, so a missing key set throws into the catch.
            var discoveryDocument = client.GetDiscoveryDocumentAsync(issuer).Result;

            // Each discovery key is serialized to JSON and re-read as a JsonWebKey so it can serve
            // as an IssuerSigningKey.
            var res = Validate(
                jwt, audience,
                new List<SecurityKey>(discoveryDocument.KeySet!.Keys
                    .Select(key => new JsonWebKey(JsonSerializer.Serialize(key)))),
                issuer
            );

            if (!res.IsValid)
            {
                // Validate sets no message when the signature or claims check fails, so that case
                // reports an empty string.
                return JwtValidationResult.Failure(res.ErxrorMessage ?? string.Empty);
            }

            return JwtValidationResult.Success(new ClaimsPrincipal(res.ClaimsIdentity), res.SecurityToken);
        }
        catch (Exception ux)
        {
            return JwtValidationResult.Failure("取得文件遭遇錯誤 -> " + ux.ToString());
        }
    }

    private static IdTokenValidationResult Validate(string jwtString, string audience, IList<SecurityKey> trustedKeys, string validIssuer)
    {
        var jwtValidator = new JsonWebTokenHandler
        {
            MapInboundClaims = false
        };

        if (jwtValidator.CanReadToken(jwtString))
        {
            // Only audience, issuer and keys are set; other checks, such as lifetime, keep the
            // library defaults.
            var validationParameters = new TokenValidationParameters
            {
                ValidAudience = audience,
                ValidIssuer = validIssuer,

                NameClaimType = JwtClaimTypes.Name,
                RoleClaimType = JwtClaimTypes.Role,

                IssuerSigningKeys = trustedKeys
            };

            var result = jwtValidator.ValidateToken(jwtString, validationParameters);
            if (result.IsValid)
            {
                // Copies the validated identity, then adds only the token claims whose type it
                // lacks, so a "sub" already present is never added twice.
                var claimsIdentity = new ClaimsIdentity(result.ClaimsIdentity);

                claimsIdentity.AddClaims(((JsonWebToken)result.SecurityToken).Claims
                    .Where(c => !claimsIdentity.Claims
                        .Any(x => x.Type == c.Type)));
                return new IdTokenValidationResult
                {
                    IsValid = true,
                    ClaimsIdentity = claimsIdentity,
                    SecurityToken = result.SecurityToken // 來自 Microsoft.IdentityModel.Tokens
                };
            }
            else return new IdTokenValidationResult
            {
                IsValid = false
            };
        }
        else
        {
            return new IdTokenValidationResult { IsValid = false, ErxrorMessage = "Token 無法讀取" };
        }
    }
}

/// <summary>
/// Carries results from Validate to ValidateIdentityToken; SecurityToken is set only on success.
/// </summary>
public class IdTokenValidationResult
{
    public bool IsValid { get; set; }
    public string? ErxrorMessage { get; set; }
    public ClaimsIdentity ClaimsIdentity { get; init; } = new();
    public SecurityToken SecurityToken { get; init; } = default!;
}
