using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text.Encodings.Web;
using System.Text.Json;

using DorvoZa.Identity.Options;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.Identity.Services
{
    /// <summary>
    /// Manages the RSA key pair used to sign JWTs.
    /// On first startup, generates a 2048-bit RSA key pair and saves it to disk.
    /// On subsequent startups, loads the existing key pair from disk.
    ///
    /// The public key is also published to a .well-known JWKS file so clients
    /// can verify token signatures without calling the server.
    /// </summary>
    public class KeyManager
    {
        private readonly RSA rsa;
        private readonly string jwksPath;
        private readonly ServerSettings settings;

        public KeyManager(IOptions<ServerSettings> options)
        {
            settings = options.Value;
            rsa      = RSA.Create(2048);

            // Ensure the data directory exists
            Directory.CreateDirectory(settings.DataDirectory);

            string keyPath = Path.Combine(settings.DataDirectory, "keys.json");
            jwksPath       = Path.Combine(settings.DataDirectory, "jwks.json");

            if (File.Exists(keyPath))
            {
                // Load existing key pair
                string json = File.ReadAllText(keyPath);
                var keys    = JsonSerializer.Deserialize<RsaKeyData>(json)!;
                // Replaces the freshly generated pair with the stored one, so after a restart the
                // key size comes from the file, not from this constructor. Bad Base64 or a blob
                // that is not PKCS#1 throws here and stops startup.
                rsa.ImportRSAPrivateKey(Convert.FromBase64String(keys.Private), out _);
            }
            else
            {
                // Generate and save a new key pair
                var exported = new RsaKeyData
                {
                    Private = Convert.ToBase64String(rsa.ExportRSAPrivateKey())
                };

                // Write private key to disk.
                // Do NOT push to public git remotes in production.
                // Access is limited to the current user before the key is written.
                File.WriteAllText(keyPath, string.Empty);
                RestrictToOwner(keyPath);
                File.WriteAllText(keyPath, JsonSerializer.Serialize(exported));
            }

            // Always (re)publish the public JWKS so the client can verify tokens
            PublishJwks();
        }

        /// <summary>The RSA key used to sign tokens.</summary>
        public RSA GetSigningKey() => rsa;

        /// <summary>The path to the published JWKS file.</summary>
        public string JwksPath => jwksPath;

        private void PublishJwks()
        {
            // Passing false exports only the modulus and exponent, so no private part can reach
            // the published file.
            var parameters = rsa.ExportParameters(false);
            // JWK fields use unpadded base64url, not standard Base64.
            string n = Base64UrlEncoder.Encode(parameters.Modulus!);
            string e = Base64UrlEncoder.Encode(parameters.Exponent!);

            var jwks = new
            {
                keys = new[]
                {
                    new
                    {
                        kty = "RSA",
                        use = "sig",
                        kid = settings.KeyId,
                        alg = settings.Security.Algorithm,
                        n,
                        e
                    }
                }
            };

            // This file is overwritten on every start, so changes to KeyId or Algorithm show up
            // after a restart.
            File.WriteAllText(jwksPath,
                JsonSerializer.Serialize(jwks, new JsonSerializerOptions { WriteIndented = true }));
        }

        private static void RestrictToOwner(string path)
        {
            if (OperatingSystem.IsWindows())
            {
                var security = new FileSecurity();
                security.SetAccessRuleProtection(true, false);
                var user = WindowsIdentity.GetCurrent().User!;
                security.AddAccessRule(new FileSystemAccessRule(
                    user, FileSystemRights.FullControl, AccessControlType.Allow));
                new FileInfo(path).SetAccessControl(security);
            }
            else
            {
                File.SetUnixFileMode(path, UnixFileMode.UserRead | UnixFileMode.UserWrite);
            }
        }

        /// <summary>
        /// The property name is the JSON key in keys.json; renaming it breaks loading files already
        /// on disk.
        /// </summary>
        private record RsaKeyData
        {
            public string Private { get; init; } = null!;
        }
    }
}
