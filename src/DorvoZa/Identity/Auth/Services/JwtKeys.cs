using System.Security.Cryptography;
using System.Text;
using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.Identity.Auth.Services;

/// <summary>
/// Provides access to RSA signing keys used for JWT operations, including loading from configuration or generating
/// ephemeral keys for development.
/// </summary>
/// <remarks>This class supports both static configuration of private keys and automatic generation of keys for
/// development scenarios. When using generated keys, they are persisted to a configurable file path and loaded on
/// subsequent runs. JWKS (JSON Web Key Set) parameters can be exposed for
/// use with OpenID Connect endpoints. The class also provides helper methods to determine
/// whether a <see cref="Microsoft.IdentityModel.Tokens.SigningCredentials"/>, <see cref="Microsoft.IdentityModel.Tokens.SecurityKey"/>, or <see cref="System.Security.Cryptography.RSA"/> instance originates from this class.</remarks>
public static class JwtKeys
{
    private static readonly object Gate = new();
    private static string? _cachedKid;
    private static RSA? _rsaPrivate;           // Not disposed on replace: credentials handed out may still use it
    private static SigningCredentials? _signing;

    /// <summary>Where to persist the generated key (optional).</summary>
    private static string? _persistPath;

    /// <summary>
    /// Guard to prevent storing the JWT key in an unsafe location.
    /// </summary>
    /// <param name="keyPath">The path to validate.</param>
    /// <exception cref="InvalidOperationException">Thrown when the path is outside BBSaver* trees.</exception>
    private static void EnsureSafeKeyPath(string keyPath)
    {
        // Normalising first means relative paths and ".." segments are resolved before the root
        // checks, so a path cannot appear to be inside a root while pointing outside it.
        var full = Path.GetFullPath(keyPath);
        var within =
            Roots.AppData.IsWithin(full) ||
            Roots.LocalAppData.IsWithin(full) ||
            (!OperatingSystem.IsWindows() && Roots.Usr.IsWithin(full));

        // Throws before anything is created on disk, so a rejected path leaves no directory
        // behind.
        if (!within)
            throw new InvalidOperationException($"JWT key path blocked (not under BBSaver*): {full}");

        // Creates the parent folder up front so a later key write only fails for reasons other
        // than a missing directory.
        var dir = Path.GetDirectoryName(full)!;
        Directory.CreateDirectory(dir);
    }

    // ---------- Public API ----------

    /// <summary>
    /// Configure from appsettings / environment:
    ///
    /// Optional (base64 PEM PKCS#8 or PKCS#1):
    /// JwtKeys__PrivateKeyBase64
    ///
    /// Optional (any stable string, e.g. "bb-2025-q3"; otherwise a thumbprint of the key):
    /// JwtKeys__KeyID
    ///
    /// Optional (if not provided, we'll generate and persist):
    /// JwtKeys__PersistPath (default: keys/jwt_signing.pem under the apps directory)
    /// </summary>
    /// <param name="cfg">The configuration object to retrieve key settings from.</param>
    public static void Configure(IConfiguration cfg)
    {
        var keyId = cfg["JwtKeys:KeyID"]; // optional: we can ship/lock to this kid
        // Without a configured path, the key file goes to keys/jwt_signing.pem under the apps
        // directory. It still has to pass the root check below.
        var persistPath = cfg["JwtKeys:PersistPath"] ?? $"{Roots.appsDir}/keys/jwt_signing.pem";

        // The path is checked and its folder created before the lock is taken, so an unsafe path
        // throws before any key state changes.
        EnsureSafeKeyPath(persistPath);
        _persistPath = persistPath;

        lock (Gate)
        {
            // If an explicit PEM is provided, prefer it (e.g., for planned swap / test env)
            var pemB64 = cfg["JwtKeys:PrivateKeyBase64"];
            if (!string.IsNullOrWhiteSpace(pemB64))
            {
                // Throws FormatException on invalid base64. At that point the old key is still in
                // place, because the replacement below has not run yet.
                var pem = Convert.FromBase64String(pemB64);
                // The old RSA instance is not disposed: SigningCredentials handed out earlier
                // still point at it.
                _rsaPrivate = ImportRsaFromPem(pem);

                // A configured KeyID wins. Otherwise the kid is derived from the public key, so it
                // stays the same for the same key across restarts.
                _cachedKid = string.IsNullOrWhiteSpace(keyId) ? ThumbPrint(_rsaPrivate) : keyId;

                _signing = new SigningCredentials(
                    new RsaSecurityKey(_rsaPrivate) { KeyId = _cachedKid },
                    SecurityAlgorithms.RsaSha256);
                // An explicit key skips the disk lookup and generation entirely, and nothing is
                // persisted.
                return;
            }

            // Otherwise: try to load key from disk, or generate and persist
            _rsaPrivate = null;
            _rsaPrivate = LoadOrCreateRsaKeyUnlocked();

            // kid: if config provided, use it; otherwise derive a stable thumbprint from the key
            _cachedKid = string.IsNullOrWhiteSpace(keyId) ? ThumbPrint(_rsaPrivate) : keyId;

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
    public static void ConfigureEphemeral(string alg = "RSASSA-PKCS1-v1_5 SHA-256")
    {
        lock (Gate)
        {
            // Each call makes a new 3072-bit key that is never written to disk. Tokens signed
            // before a restart will not verify against the new key.
            _rsaPrivate = RSA.Create(3072);

            _cachedKid = ThumbPrint(_rsaPrivate);

            _signing = new SigningCredentials(
                new RsaSecurityKey(_rsaPrivate) { KeyId = _cachedKid },
                SecurityAlgorithms.RsaSha256);
        }
    }

    /// <summary>
    /// Return signing credentials configured from Configure(...) or
    /// credentials from a loaded or newly created key if not configured.
    /// </summary>
    /// <param name="configuration">The configuration used to create signing credentials if not already configured.</param>
    /// <returns>The current signing credentials, or newly created signing credentials if they were not already configured.</returns>
    public static SigningCredentials GetSigningCredentials(IConfiguration configuration)
    {
        lock (Gate)
        {
            // Once credentials exist they are returned as is; the configuration argument is not
            // read.
            if (_signing is not null) return _signing;

            _rsaPrivate = LoadOrCreateRsaKeyUnlocked();
            // Keeps an existing kid (for example a configured KeyID) and derives one only when
            // none is set.
            _cachedKid ??= ThumbPrint(_rsaPrivate);

            return _signing = new SigningCredentials(
                new RsaSecurityKey(_rsaPrivate) { KeyId = _cachedKid },
                SecurityAlgorithms.RsaSha256);
        }
    }

    /// <summary>Key id (echoed by tokens; published in JWKS).</summary>
    public static string Kid
    {
        // Null until one of the configure or credential methods has run.
        get { lock (Gate) return _cachedKid!; }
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
            // Passing false exports only the modulus and exponent, so the returned parameters
            // never carry private parts.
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
            // The file is read as text and then re-encoded as ASCII, which matches PEM's
            // ASCII-only armour.
            var pem = File.ReadAllText(_persistPath!);
            return ImportRsaFromPem(Encoding.ASCII.GetBytes(pem));
        }

        // Otherwise, generate and (best-effort) persist
        var rsa = RSA.Create(3072);

        // With no persist path, the generated key lives only in memory and changes on every run.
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

                // Overwrites any existing file. This branch is reached only when the file did not
                // exist. Access is limited to the current user before the key is written.
                File.WriteAllText(_persistPath!, "");
                if (!OperatingSystem.IsWindows()) File.SetUnixFileMode(_persistPath!, UnixFileMode.UserRead | UnixFileMode.UserWrite);
                File.WriteAllText(_persistPath!, sb.ToString());
            }
            catch
            {
                // Intentionally swallow: we still return the in-memory key.
                // If immutable infra injects a key via file or env, Configure(...) will take over.
            }
        }

        // Returned even when persisting failed, so the caller always receives a usable key.
        return rsa;
    }

    private static RSA ImportRsaFromPem(ReadOnlySpan<byte> pem)
    {
        // Try PEM first
        var text = Encoding.ASCII.GetString(pem);
        // Input with BEGIN/END armour is decoded here. Anything else is treated below as raw DER
        // bytes.
        if (PemEncoding.TryFind(text, out var fields))
        {
            // Base64Data is the range of the armour body inside text, which is then decoded to
            // DER.
            var der = Convert.FromBase64String(text[fields.Base64Data]);

            // PKCS#8 (very common): "BEGIN PRIVATE KEY"
            try
            {
                // The PKCS#8 attempt runs first. On failure the instance is not disposed before
                // moving on to PKCS#1.
                var rsa = RSA.Create();
                rsa.ImportPkcs8PrivateKey(der, out _);
                return rsa;
            }
            catch { /* fall through to PKCS#1 */ }

            // PKCS#1 PEM: "BEGIN RSA PRIVATE KEY"
            var rsa1 = RSA.Create();
            // If this also fails, the exception reaches the caller, so malformed key material
            // throws rather than returning null.
            rsa1.ImportRSAPrivateKey(der, out _);
            return rsa1;
        }

        // Not PEM (raw DER)?  Try PKCS#8 then PKCS#1 DER
        try
        {
            // Raw DER takes the same order: PKCS#8 first, then PKCS#1.
            var rsa = RSA.Create();
            rsa.ImportPkcs8PrivateKey(pem, out _);
            return rsa;
        }
        catch { /* fall through */ }

        // A PKCS#1 RSAPrivateKey blob, like the one GetSigningCredentialsAsync stores, ends up
        // here after the PKCS#8 attempt fails.
        var rsa1raw = RSA.Create();
        rsa1raw.ImportRSAPrivateKey(pem, out _);
        return rsa1raw;
    }

    private static string ThumbPrint(AsymmetricAlgorithm alg)
    {
        // Thumbprint on SubjectPublicKeyInfo gives wide compatibility for verification side discovery
        var spki = alg.ExportSubjectPublicKeyInfo();
        // SHA-256 gives 32 bytes, which is 64 hex characters; keeping the first 32 characters
        // means 16 bytes. Lowercasing makes the kid case-stable.
        return Convert.ToHexString(SHA256.HashData(spki)).ToLowerInvariant().Substring(0, 32);
    }
}
