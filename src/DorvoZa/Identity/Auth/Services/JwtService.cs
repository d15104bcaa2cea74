using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.Text;
using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.Identity.Auth.Services;

/// <summary>
/// Generates, validates and maintains RSA key material used for JWT signing.
/// </summary>
public static partial class JwtService
{
    /// <summary>
    /// Synchronization primitive used to guard access to the JWT service
    /// resources during key generation and lifecycle operations.
    /// </summary>
    private static readonly object Gate = new();

    /// <summary>
    /// Cached key identifier (KID) used for publishing and validating tokens.
    /// </summary>
    private static string? _cachedKid;

    /// <summary>
    /// Represents our private RSA key used for signing.
    /// </summary>
    private static RSA? _rsaPrivate;

    /// <summary>
    /// Gets the current JWT signing credentials.
    /// </summary>
    public static SigningCredentials? _signing { get; private set; }

    /// <summary>
    /// Where to persist the generated key (optional).
    /// </summary>
    private static string _persistPath = null!;

    /// <summary>
    /// Guard to prevent storing the JWT key in an unsafe location.
    /// </summary>
    /// <param name="keyPath">The path to validate.</param>
    /// <exception cref="InvalidOperationException">Thrown when the path is outside BBSaver* trees.</exception>
    private static void EnsureSafeKeyPath(string keyPath)
    {
        // Normalising first means relative paths and ".." segments are resolved before the root
        // checks.
        var full = Path.GetFullPath(keyPath);
        var within =
            Roots.AppData.IsWithin(full) ||
            Roots.LocalAppData.IsWithin(full) ||
            (!OperatingSystem.IsWindows() && Roots.Usr.IsWithin(full));

        // Throws before any directory is created.
        if (!within)
            throw new InvalidOperationException($"JWT key path blocked (not under BBSaver*): {full}");

        var dir = Path.GetDirectoryName(full)!;
        Directory.CreateDirectory(dir);
    }

    // ---------- Public API ----------

    /// <summary>
    /// Configure from the identity store:
    ///
    /// Optional (base64 PEM PKCS#8 or PKCS#1, or base64 DER):
    /// jwt_key
    ///
    /// Optional (stored after the first run if missing):
    /// key_id
    ///
    /// Without a stored key, the key is loaded from or generated and persisted to keys/jwt_signing.pem under the app data folder.
    /// </summary>
    /// <param name="cfg">The configuration object.</param>
    public static async Task InitializeByConfiguring(IConfiguration cfg)
    {
        // kid: read from the identity store; derived from the key below
        _cachedKid = await _identity.ReadValueAsync("key_id") ?? "";

        // The location is fixed here, with no configuration override, unlike JwtKeys.
        var persistPath = Path.Combine(Roots.AppData, "keys", "jwt_signing.pem");

        // This check runs before the lock, so a failure leaves the current key and kid untouched.
        EnsureSafeKeyPath(persistPath);
        _persistPath = persistPath;

        // A lock body cannot contain await, so the store read inside it blocks on the task
        // instead.
        lock (Gate)
        {
            // If an explicit PEM is provided, prefer it (e.g., for planned swaps)
            var sPrivateKey = _identity.ReadValueAsync("jwt_key").GetAwaiter().GetResult();

            if (!string.IsNullOrWhiteSpace(sPrivateKey))
            {
                // The stored value is base64. Once decoded, it may be PEM text or raw DER;
                // ImportRsaFromPem accepts either.
                var pemPrivateKey = Convert.FromBase64String(sPrivateKey);
                _rsaPrivate = ImportRsaFromPem(pemPrivateKey);

            }
            else
            {

                // Otherwise: try to load key from disk, or generate and persist
                _rsaPrivate = null;
                _rsaPrivate = LoadOrCreateRsaKeyUnlocked();
            }

            // Both branches end with the kid set to the key thumbprint. Only the first one also
            // writes it to the store.
            if (string.IsNullOrWhiteSpace(_cachedKid))
            {
                _cachedKid = ThumbPrint(_rsaPrivate);
                // The store write is not awaited and its result is discarded, so a failed write
                // goes unnoticed here.
                _ = _identity.WriteValueAsync("key_id", _cachedKid);
            }
            else
            {
                _cachedKid = ThumbPrint(_rsaPrivate);
            }

            _signing = new SigningCredentials(
                new RsaSecurityKey(_rsaPrivate) { KeyId = _cachedKid },
                SecurityAlgorithms.RsaSha256);
        }
    }

    /// <summary>
    /// Create an ephemeral key (useful for dev).
    /// </summary>
    /// <param name="alg">Algorithm label; RSA with SHA-256 is always used.</param>
    /// <remarks>
    /// Regenerates the key on each call.
    /// </remarks>
    public static Task ConfigureEphemeral(string alg = "RSASSA-PKCS1-v1_5 SHA-256") =>
        _identity.ReadValueAsync("key_id").ContinueWith(r =>
        {
            //if no key_id in identity then use a randomly generated one
            _cachedKid = r.Result ?? Generators.GenerateFriendly(32);
            // A new 3072-bit key on every call, kept only in memory. The kid may still be an older
            // value read from the store.
            _rsaPrivate = RSA.Create(3072);

            _signing = new SigningCredentials(
                new RsaSecurityKey(_rsaPrivate) { KeyId = _cachedKid },
                SecurityAlgorithms.RsaSha256);
            // Only the kid is stored, not the key, so the stored kid outlives this key across
            // restarts.
            _ = _identity.WriteValueAsync("key_id", _cachedKid);
        });

    /// <summary>
    /// Return signing credentials from the key held in the identity store,
    /// creating and storing a new key if none is present.
    /// </summary>
    /// <returns>Signing credentials for the stored or newly created key.</returns>
    public static async Task<SigningCredentials> GetSigningCredentialsAsync()
    {
        // Unlike InitializeByConfiguring, this path does not take Gate and does not use the key
        // file.
        var sPrivateKey = await _identity.ReadValueAsync("jwt_key");
        if (string.IsNullOrWhiteSpace(sPrivateKey))
        {
            // 4096 bits here, while the other generation paths use 3072.
            _rsaPrivate = RSA.Create(4096);  // 2048 falling out of favor
            // Stored as base64 of PKCS#1 DER with no PEM armour. On reload it is read by the
            // raw-DER path, after the PKCS#8 attempt fails.
            sPrivateKey = Convert.ToBase64String(_rsaPrivate.ExportRSAPrivateKey());
            _ = _identity.WriteValueAsync("jwt_key", sPrivateKey);
        }
        else
        {
            var pemPrivateKey = Convert.FromBase64String(sPrivateKey);
            _rsaPrivate = ImportRsaFromPem(pemPrivateKey);
        }

        // Here the kid comes from the store or is random, not the thumbprint, so it can differ
        // from the kid InitializeByConfiguring sets for the same key.
        var key = await _identity.ReadValueAsync("key_id");
        if (!string.IsNullOrWhiteSpace(key))
        {
            _cachedKid = key;
        }
        else
        {
            // A random 32-character kid, stored without awaiting. If that write fails, the next
            // call picks a different kid.
            _cachedKid = Generators.GenerateFriendly(32);
            _ = _identity.WriteValueAsync("key_id", _cachedKid);
        }

        // Each call returns new credentials and does not update _signing. The IsOur* checks
        // compare against whichever key was loaded most recently.
        return new SigningCredentials(
            new RsaSecurityKey(_rsaPrivate) { KeyId = _cachedKid! },
            SecurityAlgorithms.RsaSha256);
    }


    /// <summary>
    /// Optional helpers for JWKS publishing
    /// </summary>
    /// <returns>The current RSA public key parameters.</returns>
    public static RSAParameters ToPublicParams()
    {
        lock (Gate)
        {
            using var pub = RSA.Create();
            // Passing false exports the public parameters only.
            pub.ImportParameters(_rsaPrivate!.ExportParameters(false));
            return pub.ExportParameters(false);
        }
    }

    /// <summary>
    /// Verify if the security key is this security key instance.
    /// </summary>
    /// <param name="key">The security key to check.</param>
    /// <returns>True if the key is this key, otherwise false.</returns>
    public static bool IsOurRsaSecurityKey(SecurityKey key) =>
        key is RsaSecurityKey rsa && ReferenceEquals(rsa.Rsa, _rsaPrivate);

    /// <summary>
    /// Determine if the RSA security key is the one used by this service to sign.
    /// </summary>
    /// <param name="rsa">The RSA key to check.</param>
    /// <returns>True if the key is the one used by this service to sign, otherwise false.</returns>
    public static bool IsOurRsa(RSA? rsa) => ReferenceEquals(rsa, _rsaPrivate);

    /// <summary>
    /// Determine if the signing credentials are the ones used by this service to sign.
    /// </summary>
    /// <param name="creds">The signing credentials to check.</param>
    /// <returns>True if the credentials are the ones for this service, otherwise false.</returns>
    public static bool IsSignedByUs(SigningCredentials creds) =>
        creds?.Key is RsaSecurityKey rsa && ReferenceEquals(rsa.Rsa, _rsaPrivate);

    // ---------- Internals ----------

    // Call only when holding Gate.
    private static RSA LoadOrCreateRsaKeyUnlocked()
    {
        // If we already have a key (e.g., from explicit PEM), reuse it
        if (_rsaPrivate is not null) return _rsaPrivate;

        // Try load from disk if a persist path is set
        if (!string.IsNullOrWhiteSpace(_persistPath) && File.Exists(_persistPath))
        {
            // Read as text and re-encoded as ASCII for the PEM parser.
            var pem = File.ReadAllText(_persistPath!);
            return ImportRsaFromPem(Encoding.ASCII.GetBytes(pem));
        }

        // Otherwise, generate and (best-effort) persist
        var rsa = RSA.Create(3072);

        if (!string.IsNullOrWhiteSpace(_persistPath))
        {
            try
            {
                // Ensure directory exists
                var dir = Path.GetDirectoryName(_persistPath!)!;
                Directory.CreateDirectory(dir);

                // Export as PKCS#8 PEM and store
                var sb = new StringBuilder();
                sb.Append(PEMFY.PemEncode("PRIVATE KEY", rsa.ExportPkcs8PrivateKey()));

                // Overwrites the file; this branch is reached only when the file did not exist.
                File.WriteAllText(_persistPath!, sb.ToString());
            }
            catch
            {
                // Intentionally swallow: we still return the in-memory key.
                // If a key is later stored in the identity store, it takes over.
            }
        }

        // Returned even when the write failed.
        return rsa;
    }

    private static RSA ImportRsaFromPem(ReadOnlySpan<byte> pem)
    {
        // Try PEM first
        var text = Encoding.ASCII.GetString(pem);
        // Armoured input goes through this branch; anything else is treated as raw DER.
        if (PemEncoding.TryFind(text, out var fields))
        {
            var der = Convert.FromBase64String(text[fields.Base64Data]);

            // PKCS#8 (very common): "BEGIN PRIVATE KEY"
            try
            {
                var rsa = RSA.Create();
                // On failure the exception is swallowed and the PKCS#1 form is tried next.
                rsa.ImportPkcs8PrivateKey(der, out _);
                return rsa;
            }
            catch { /* fall through to PKCS#1 */ }

            // PKCS#1 PEM: "BEGIN RSA PRIVATE KEY"
            var rsa1 = RSA.Create();
            // If this fails too, the exception reaches the caller.
            rsa1.ImportRSAPrivateKey(der, out _);
            return rsa1;
        }

        // Not PEM (raw DER)?  Try PKCS#8 then PKCS#1 DER
        try
        {
            // Raw DER is tried as PKCS#8 first, then PKCS#1.
            var rsa = RSA.Create();
            rsa.ImportPkcs8PrivateKey(pem, out _);
            return rsa;
        }
        catch { /* fall through */ }

        var rsa1raw = RSA.Create();
        // A failure here propagates to the caller.
        rsa1raw.ImportRSAPrivateKey(pem, out _);
        return rsa1raw;
    }

    private static string ThumbPrint(AsymmetricAlgorithm alg)
    {
        // Thumbprint on SubjectPublicKeyInfo gives wide compatibility for verification side discovery
        var spki = alg.ExportSubjectPublicKeyInfo();
        // 32 hash bytes become 64 hex characters; keeping the first 32 gives a lowercase kid built
        // from 16 bytes.
        return Convert.ToHexString(SHA256.HashData(spki)).ToLowerInvariant().Substring(0, 32);
    }
}
