/*
 * Reads an RSA private key from the configured PEM path, parses it and hands it to the signing key
 * provider, logging the result. An unset path, a missing file, a parse failure and I/O or format
 * errors each end in a log entry without throwing.
 */
using System.Security.Cryptography;
using DorvoZa.Identity.Config;
using Microsoft.Extensions.Logging;

namespace DorvoZa.Identity.Infra;

/// <summary>
/// IdentityOptions.SigningKeyPath가 가리키는 PKCS#8 PEM 파일을 읽어 BuiltinSigningKeyProvider에
/// 주입한다. 파일 부재/파싱 실패 시 RSA는 비활성(실패 사유 로그), ES256/HS256 기존 키는 유지된다.
/// </summary>
public static class RsaKeyMaterialLoader
{
    public static void Load(Config.IdentityOptions options, BuiltinSigningKeyProvider provider, ILogger logger)
    {
        // A whitespace-only path counts as unset.
        if (string.IsNullOrWhiteSpace(options.SigningKeyPath))
        {
            logger.LogWarning("OIDC RSA 서명키 경로 미설정 → RSA(RS256/RSA-OAEP) 비활성. " +
                "Identity:SigningKeyPath에 PKCS#8 PEM 경로를 지정해야 활성된다.");
            return;
        }

        try
        {
            var pem = File.ReadAllText(options.SigningKeyPath);
            var material = BuiltinKeyMaterial.FromPem(pem);
            // Reached only after both the read and the parse succeed.
            provider.SetExternalRsa(material);
            // The logged kid comes from the options, not from the key material.
            logger.LogInformation("OIDC RSA 비대칭 서명키 로드 완료 (kid={Kid}, 경로={Path})",
                options.SigningKeyId, options.SigningKeyPath);
        }
        catch (FileNotFoundException)
        {
            // FileNotFoundException is an IOException, so this earlier clause turns a missing file
            // into a warning. A missing directory still reaches the error handler below.
            logger.LogWarning("OIDC RSA 서명키 파일을 찾을 수 없음: {Path} → RSA 비활성, 나머지 정상 기동",
                options.SigningKeyPath);
        }
        catch (CryptographicException ex)
        {
            logger.LogError(ex, "OIDC RSA 서명키 파싱 실패 (PKCS#8 PEM 아님): {Path} → RSA 비활성, 나머지 정상 기동",
                options.SigningKeyPath);
        }
        catch (Exception ex) when (ex is IOException or FormatException)
        {
            // Exceptions outside these types are not caught here and propagate to the caller.
            logger.LogError(ex, "OIDC RSA 서명키 로드 실패: {Path} → RSA 비활성, 나머지 정상 기동",
                options.SigningKeyPath);
        }
    }
}
