// Stands in for the NetSparkleUpdater library (not served on NuGet): Ed25519 signature check of
// downloaded updates, written from the WPF tuner app's calls. Uses BouncyCastle for Ed25519.
using NetSparkleUpdater.Enums;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;

namespace NetSparkleUpdater.SignatureVerifiers
{
    public class Ed25519Checker
    {
        private readonly SecurityMode _mode;
        private readonly byte[] _publicKey;

        /// <param name="publicKey">The 32-byte Ed25519 public key, base64.</param>
        public Ed25519Checker(SecurityMode mode, string publicKey)
        {
            _mode = mode;
            _publicKey = Convert.FromBase64String(publicKey);
        }

        /// <summary>
        /// True when <paramref name="signature"/> (base64) is the key's signature of <paramref name="data"/>.
        /// In Strict mode a missing signature fails.
        /// </summary>
        public bool VerifySignature(string? signature, byte[] data)
        {
            if (string.IsNullOrWhiteSpace(signature))
                return _mode != SecurityMode.Strict;

            byte[] sig;
            try { sig = Convert.FromBase64String(signature); }
            catch (FormatException) { return false; }

            var verifier = new Ed25519Signer();
            verifier.Init(false, new Ed25519PublicKeyParameters(_publicKey, 0));
            verifier.BlockUpdate(data, 0, data.Length);
            return verifier.VerifySignature(sig);
        }
    }
}
