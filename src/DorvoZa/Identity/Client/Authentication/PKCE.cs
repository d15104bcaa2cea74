/*
 * Builds an unpadded base64url SHA-256 challenge from the verifier's UTF-8 bytes.
 */
using System.Security.Cryptography;
using System.Text;

namespace DorvoZa.Identity.Client.Authentication;
public static class PKCE
{
    public static string CreateCodeChallenge(string codeVerifier)
    {
        var dig = SHA256.HashData(Encoding.UTF8.GetBytes(codeVerifier));
        var base64 =  Convert.ToBase64String(dig);
        #pragma warning disable CA1305
        // Base64 uses '=' only as trailing padding, so the first piece is the whole encoding with
        // the padding dropped.
        var returnValue = base64.Split('=')[0];
        #pragma warning restore CA1305
        // '+' and '/' become '-' and '_', the URL-safe alphabet.
        returnValue = returnValue.Replace('+', '-');
        returnValue = returnValue.Replace('/', '_');

        return returnValue;
    }
}
