/*
 * Creates one PKCE bundle of random state, nonce and verifier, plus the verifier's SHA-256
 * challenge.
 */
namespace DorvoZa.Identity;

public static partial class PkceHelper
{
    public static PkceBundle NewPkce()
    {
        var state = Crypto.RandomBase64Url(16);
        var nonce = Crypto.RandomBase64Url(16);
        // 50 bytes yield a 67-character verifier.
        var verifier = Crypto.RandomBase64Url(50);
        var challenge = Crypto.S256(verifier);
        return new PkceBundle(state, nonce, verifier, challenge);
    }
}
