// Stands in for the NetSparkleUpdater library (not served on NuGet): Ed25519 signature check of
// downloaded updates, written from the calls of the WPF tuner app, the updaters of src/DorvoZa/Identity and
// the BBRDummy upgrade package handler. Uses BouncyCastle for Ed25519.
using System.IO;
using NetSparkleUpdater.Enums;
using NetSparkleUpdater.Interfaces;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;

namespace NetSparkleUpdater.SignatureVerifiers
{
    public class Ed25519Checker : IUpdateValidator
    {
        /// <summary>The file beside the program that holds the key when none is passed (base64, 32 bytes).</summary>
        public const string DefaultPublicKeyFile = "NetSparkle_Ed25519.pub";

        private readonly SecurityMode _mode;
        private readonly byte[]? _publicKey;

        /// <summary>Reads the key from <see cref="DefaultPublicKeyFile"/> beside the program; without that file
        /// there is no key, and only <see cref="SecurityMode.Unsafe"/> lets anything through.</summary>
        public Ed25519Checker(SecurityMode mode)
            : this(mode, ReadKeyFile())
        {
        }

        /// <param name="publicKey">The 32-byte Ed25519 public key, base64.</param>
        public Ed25519Checker(SecurityMode mode, string? publicKey)
        {
            _mode = mode;
            _publicKey = ParseKey(publicKey);
        }

        /// <summary>Whether a usable 32-byte key was given.</summary>
        public bool HasValidKeyInformation() => _publicKey != null;

        /// <summary>
        /// True when <paramref name="signature"/> (base64) is the key's signature of <paramref name="data"/>.
        /// In Strict mode a missing signature fails; without a key only Unsafe mode passes.
        /// </summary>
        public bool VerifySignature(string? signature, byte[] data)
        {
            if (_publicKey == null)
                return _mode == SecurityMode.Unsafe;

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

        /// <summary>Checks a downloaded package file against the item's signature.</summary>
        public bool IsValid(AppCastItem? item, string packagePath)
            => File.Exists(packagePath) && VerifySignature(item?.DownloadSignature, File.ReadAllBytes(packagePath));

        private static string? ReadKeyFile()
        {
            var path = Path.Combine(AppContext.BaseDirectory, DefaultPublicKeyFile);
            return File.Exists(path) ? File.ReadAllText(path).Trim() : null;
        }

        private static byte[]? ParseKey(string? publicKey)
        {
            if (string.IsNullOrWhiteSpace(publicKey))
                return null;
            try
            {
                var key = Convert.FromBase64String(publicKey.Trim());
                return key.Length == Ed25519PublicKeyParameters.KeySize ? key : null;
            }
            catch (FormatException)
            {
                return null;
            }
        }
    }
}
