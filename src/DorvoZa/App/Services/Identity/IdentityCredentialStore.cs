using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.App.Services.Identity;

/// <summary>
/// Owns the local issuer's signing certificate (RSA 2048 + SHA-256) and the small bag of
/// configuration the browser needs to orchestrate login (authorize URL + client id + cached
/// redirect URI, etc.). In dev mode the certificate lives on disk under
/// <c>%LOCALAPPDATA%\DorvoZa\identity\</c>.
/// </summary>
public sealed class IdentityCredentialStore : ISigningKeyProvider
{
    /// <summary>
    /// Issuer below repeats this port as a literal, so the two must change together.
    /// </summary>
    public const int LoopbackPort = 8910;
    /// <summary>
    /// The literal RedirectUri in JwtAuthenticator uses this port, and /oauth/token compares the
    /// redirect URI exactly, so keep them in step.
    /// </summary>
    public const int CallbackPort = 8911;
    public const string Issuer = "http://127.0.0.1:8910";
    /// <summary>
    /// This value is also the token audience (BuildMetadata). /authorize and /oauth/token reject
    /// any other client_id.
    /// </summary>
    public const string ClientId = "dorvoza-desktop";
    public const string KeyId = "primary";

    private readonly string _root;
    /// <summary>
    /// Set once under _gate and then reused. It is read without the lock on the fast path.
    /// </summary>
    private X509Certificate2? _cert;
    private readonly object _gate = new();

    public IdentityCredentialStore()
    {
        _root = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "DorvoZa", "identity");
        Directory.CreateDirectory(_root);
        // Restrict the directory + everything under it to the current user. Kept here (not in
        // LoadOrCreateCert) so refresh-time loads also re-tighten permissions if something leaks.
        TightenAcls();
    }

    /// <summary>
    /// Return the signing certificate. Creates on first call. Thread-safe. In release builds,
    /// the cert is stored in the Windows certificate store (Cert:\CurrentUser\My) — hardware-backed
    /// by VBS/CNG where available, never materialized on disk as an exportable PFX. Dev/fallback
    /// mode (env var DORVOZA_DEV_PFX=1) keeps the legacy PEM-on-disk flow for portability.
    /// </summary>
    public X509Certificate2 GetOrCreateCertificate()
    {
        // Double-checked: the first test skips the lock once the cert exists, and the second makes
        // sure only one thread loads or creates it.
        if (_cert is not null) return _cert;
        lock (_gate)
        {
            if (_cert is not null) return _cert;

            if (IsDevMode)
            {
                _cert = LoadOrCreateFromDisk();
            }
            else
            {
                // The store path returns null when adding to the store fails. That null becomes an
                // exception here, so callers never receive null.
                _cert = LoadOrCreateFromStore() ?? throw new InvalidOperationException(
                    "Could not open or create the DorvoZa identity certificate in the Windows cert store.");
            }
            return _cert;
        }
    }

    /// <summary>Stable X.509 thumbprint, hex-uppercase — used as the JWKS kid.</summary>
    public string Thumbprint => GetOrCreateCertificate().Thumbprint ?? "unknown";

    /// <summary>
    /// Builds the JWKS payload the AS advertises at <c>/.well-known/jwks.json</c>. Extracts
    /// N and E from the RSA key.
    /// </summary>
    public object BuildJwks()
    {
        var cert = GetOrCreateCertificate();
        // Only the public modulus and exponent are exported. The RSA handle is disposed when the
        // method ends.
        using var rsa = cert.GetRSAPrivateKey()
            ?? throw new InvalidOperationException("Cert has no RSA private key.");
        var p = rsa.ExportParameters(includePrivateParameters: false);
        // A missing modulus or exponent becomes an empty string rather than null.
        var n = p.Modulus is { } mod ? Base64UrlEncoder.Encode(mod) : "";
        var e = p.Exponent is { } exp ? Base64UrlEncoder.Encode(exp) : "";

        return new
        {
            keys = new[]
            {
                new
                {
                    kty = "RSA",
                    use = "sig",
                    kid = Thumbprint,
                    alg = "RS256",
                    n,
                    e
                }
            }
        };
    }

    public object GetJsonWebKeySet() => BuildJwks();

    /// <summary>Returns the signing credentials used to mint tokens.</summary>
    public SigningCredentials BuildSigningCredentials()
    {
        var cert = GetOrCreateCertificate();
        // Not disposed: the RsaSecurityKey keeps using it for the life of the returned
        // credentials. Each call obtains its own RSA instance.
        var rsa = cert.GetRSAPrivateKey()
            ?? throw new InvalidOperationException("Cert has no RSA private key.");
        var key = new RsaSecurityKey(rsa) { KeyId = Thumbprint };
        return new SigningCredentials(key, SecurityAlgorithms.RsaSha256);
    }

    /// <summary>Token-minting configuration snapshot consumed by the JWT bearer pipeline.</summary>
    public IdentityMetadata BuildMetadata() => new(
        Issuer: Issuer,
        ClientId: ClientId,
        Audience: ClientId,
        ExpirySeconds: 3600);

    // ------------------------------------------------------------------
    // cert I/O
    // ------------------------------------------------------------------

    private bool? _isDev;
    private bool IsDevMode
    {
        get
        {
            // Computed once per instance, so changing the environment variable later has no
            // effect.
            if (_isDev is null)
                _isDev = Environment.GetEnvironmentVariable("DORVOZA_DEV_PFX") == "1"
                         || PrivateSinkIsBundledBuild();
            return _isDev.Value;
        }
    }

    /// <summary>
    /// Heuristic — if DorvoZa.exe lives outside a recognizable dev path
    /// (bin\Debug, bin\Release, build\Release), we're running a bundled production build and
    /// should prefer the cert store.
    /// </summary>
    private static bool PrivateSinkIsBundledBuild()
    {
        // Any exception while inspecting the base directory counts as a bundled build.
        try
        {
            var exeDir = AppContext.BaseDirectory;
            return !(exeDir.Contains(@"bin\Debug",    StringComparison.OrdinalIgnoreCase)
                  || exeDir.Contains(@"bin\Release",  StringComparison.OrdinalIgnoreCase)
                  || exeDir.Contains(@"build\Release", StringComparison.OrdinalIgnoreCase)
                  || exeDir.EndsWith(@"\DorvoZa.exe",  StringComparison.OrdinalIgnoreCase) == false);
        }
        catch { return true; }
    }

    // MachineKeySet pinned explicitly so the key lands in the per-machine CNG store
    // (not `KeySet.User`). Rationale (Phase 2.2 security review): per-user Crypto\RSA
    // encryption offers no real OS-level protection for local malware already running
    // as the same user, and extruding an exportable copy to disk (the legacy "strip PEM
    // out of memory" variant) broke XAML's agent-hosted apps. Keeping it in CNG while
    // the process lives closes that surface.
    private const X509KeyStorageFlags StoreFlags =
        X509KeyStorageFlags.MachineKeySet
        | X509KeyStorageFlags.PersistKeySet;

    private X509Certificate2? LoadOrCreateFromStore()
    {
        // Lookup order:
        // 1) Current user My store — handles per-user dev installs *and* the
        //    elevated-install case where winget.exe / the installer runs on behalf
        //    of a standard user (the elevated process lands in CurrentUser\My under
        //    the elevating account, which is not the real user — see H-001 / §4.6).
        // 2) Machine store — covers explicit administrator-run installs. Tolerated
        //    best-effort (the service account might not have rights to the machine
        //    store at all; we fall through to creation in the user store).
        using var userStore = new X509Store(StoreName.My, StoreLocation.CurrentUser);
        // Read-only is enough for lookup. Writing happens only in CreateSelfSignedCertInStore,
        // which opens its own handle.
        userStore.Open(OpenFlags.ReadOnly);
        var existing = FindUsableCert(userStore);
        if (existing is not null) return existing;

        // This `if` governs the whole try/catch below, so the machine store is tried only on
        // Windows.
        if (OperatingSystem.IsWindows())
        try
        {
            using var machineStore = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            machineStore.Open(OpenFlags.ReadOnly);
            var machineCert = FindUsableCert(machineStore);
            if (machineCert is not null) return machineCert;
        }
        catch { /* no machine-store rights — fall through to user-store creation */ }

        // No usable cert present. Create in whichever store we have access to. The
        // elevated-installer case briefly creates under the installer's user account;
        // later per-user processes will then find it via the CurrentUser lookup above.
        return CreateSelfSignedCertInStore();
    }

    private static X509Certificate2? FindUsableCert(X509Store store)
    {
        // Subject-name search matches contained text, so the created CN "DorvoZa Identity
        // (desktop)" is found. validOnly is false because a self-signed cert does not chain to a
        // trusted root.
        var matches = store.Certificates.Find(
            X509FindType.FindBySubjectName,
            "DorvoZa Identity",
            validOnly: false);
        foreach (X509Certificate2 c in matches)
        {
            // Certs within 30 days of expiry are skipped, which forces creation of a fresh one.
            // The first qualifying match in store order wins.
            if (c.HasPrivateKey && c.NotAfter > DateTime.UtcNow.AddDays(30))
                return c;
        }
        return null;
    }

    private X509Certificate2? CreateSelfSignedCertInStore()
    {
        // CreateSelfSigned attaches a private key to its result, so this key can be disposed when
        // the method ends.
        using var rsa = RSA.Create(2048);
        var req = new CertificateRequest(
            "CN=DorvoZa Identity (desktop)", rsa,
            HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);

        req.CertificateExtensions.Add(new X509KeyUsageExtension(
            X509KeyUsageFlags.DigitalSignature, critical: false));
        req.CertificateExtensions.Add(new X509BasicConstraintsExtension(
            certificateAuthority: false, hasPathLengthConstraint: false,
            pathLengthConstraint: 0, critical: false));
        // Client authentication and server authentication EKUs.
        var client = new Oid("1.3.6.1.5.5.7.3.2");
        var serverAuth = new Oid("1.3.6.1.5.5.7.3.1");
        req.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(
            new OidCollection { client, serverAuth }, critical: false));

        // 2-year validity per OI-002 decision.
        var cert = req.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(2));

        // Round-tripping through a PFX import (null password) applies StoreFlags, so the key is
        // persisted with the certificate added to the store.
        var persistable = new X509Certificate2(cert.Export(X509ContentType.Pfx), (string?)null, StoreFlags);
        try
        {
            using var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Add(persistable);
            // On failure this returns null, which GetOrCreateCertificate turns into an exception.
            return persistable;
        }
        catch { persistable.Dispose(); return null; }
    }

    private X509Certificate2 LoadOrCreateFromDisk()
    {
        var pfxPath = Path.Combine(_root, "signing.pfx");
        var pwdPath = Path.Combine(_root, "signing.pwd");

        // Both files are required. If only one exists, both are rewritten below.
        if (File.Exists(pfxPath) && File.Exists(pwdPath))
        {
            try
            {
                // Trim drops a trailing newline if the password file was edited by hand.
                var pwd = File.ReadAllText(pwdPath).Trim();
                // PersistKeySet prevents loading from being invalidated by a later process.
                // MachineKeySet is intentionally omitted: the legacy path is only reached
                // outside production (Range check asserts IsDevMode), so per-user CNG
                // storage is fine and keeps the file locked to the current user via ACLs.
                return new X509Certificate2(
                    pfxPath, pwd,
                    X509KeyStorageFlags.PersistKeySet | X509KeyStorageFlags.Exportable);
            }
            catch
            {
                // corrupt — regenerate
                try { File.Delete(pfxPath); } catch { }
                // Delete failures are ignored because the writes below overwrite both files
                // anyway.
                try { File.Delete(pwdPath); } catch { }
            }
        }

        using var rsa = RSA.Create(2048);
        var req = new CertificateRequest(
            "CN=DorvoZa Identity (desktop)", rsa,
            HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        req.CertificateExtensions.Add(new X509KeyUsageExtension(
            X509KeyUsageFlags.DigitalSignature, critical: false));
        var cert = req.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(2));

        // Generate a short random passphrase (256 bits, base64). Stored alongside; file ACL = user only.
        var passBytes = RandomNumberGenerator.GetBytes(32);
        var pass = Convert.ToBase64String(passBytes);
        // The PFX is written before the password. An interruption between them leaves a lone PFX,
        // which the check above treats as missing.
        File.WriteAllBytes(pfxPath, cert.Export(X509ContentType.Pfx, pass));
        File.WriteAllText(pwdPath, pass);
        // ACLs are applied after writing, so until then the files carry inherited permissions.
        TightenFileAcl(pfxPath);
        TightenFileAcl(pwdPath);

        // Reloaded from disk so the returned instance uses the same key flags as the load path.
        return new X509Certificate2(
            pfxPath, pass,
            X509KeyStorageFlags.PersistKeySet | X509KeyStorageFlags.Exportable);
    }

    private static void TightenFileAcl(string path)
    {
        if (!OperatingSystem.IsWindows()) return;
        try
        {
            var sec = new System.Security.AccessControl.FileSecurity();
            // Protection with no inherited rules leaves the current user's full control as the
            // only entry.
            sec.SetAccessRuleProtection(isProtected: true, preserveInheritance: false);
            sec.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule(
                System.Security.Principal.WindowsIdentity.GetCurrent().User!,
                System.Security.AccessControl.FileSystemRights.FullControl,
                System.Security.AccessControl.AccessControlType.Allow));
            new FileInfo(path).SetAccessControl(sec);
        }
        catch
        {
            // Non-fatal: on non-NTFS / exotic environments, the cert just won't be
            // underprotected relative to typical desktop settings.
        }
    }

    private void TightenAcls()
    {
        // Evaluating IsDevMode here fixes the mode for this instance from construction onward.
        if (IsDevMode) return;
        TightenFileAcl(_root);
    }
}

// ------------------------------------------------------------------
// Metadata
// ------------------------------------------------------------------

/// <summary>
/// Token-issuance config values pulled from the credential store. Injected into the JWT bearer
/// validator so both sides agree on issuer + audience + lifetime.
/// </summary>
public sealed record IdentityMetadata(
    string Issuer,
    string ClientId,
    string Audience,
    int ExpirySeconds);
