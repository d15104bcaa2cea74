using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace DorvoZa.Identity;

/// <summary>
/// The refresh credential kept between runs, with the issuer, client, subject and key it belongs
/// to and the nonce of the sign-in that produced it.
/// </summary>
internal sealed record StoredIdentity(string Issuer, string Client, string Subject,
    string KeyThumbprint, string RefreshToken, string Nonce, bool RememberedLogin);

/// <summary>
/// One credential file, protected for the current Windows user (DPAPI). While a refresh may have
/// spent the stored token, the store remembers which token was handed out, so a failed refresh
/// can tell whether the stored credential is still the one in custody.
/// </summary>
internal sealed class IdentityCredentialStore(string path)
{
    private static readonly byte[] Entropy = Encoding.UTF8.GetBytes("DorvoZa.Identity.Credential");
    private readonly object gate = new();
    private string? spending;

    /// <summary>DPAPI, current user. Windows-only: elsewhere it throws PlatformNotSupportedException.</summary>
    internal static byte[] Protect(byte[] plain)
    {
        if (!OperatingSystem.IsWindows())
            throw new PlatformNotSupportedException("Credential protection uses Windows DPAPI.");
        return ProtectedData.Protect(plain, Entropy, DataProtectionScope.CurrentUser);
    }

    private static byte[] Unprotect(byte[] protectedBytes)
    {
        if (!OperatingSystem.IsWindows())
            throw new PlatformNotSupportedException("Credential protection uses Windows DPAPI.");
        return ProtectedData.Unprotect(protectedBytes, Entropy, DataProtectionScope.CurrentUser);
    }

    /// <summary>Null when there is no file; a file that does not decrypt or parse is refused.</summary>
    public StoredIdentity? Load()
    {
        lock (gate)
        {
            if (!File.Exists(path)) return null;
            return JsonSerializer.Deserialize<StoredIdentity>(Unprotect(File.ReadAllBytes(path)))
                ?? throw new InvalidDataException();
        }
    }

    public void Save(StoredIdentity identity)
    {
        lock (gate)
        {
            var bytes = Protect(JsonSerializer.SerializeToUtf8Bytes(identity));
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path))!);
            // Written beside the file and moved over it, so a crash leaves the old or the new one.
            var temporary = path + ".tmp";
            File.WriteAllBytes(temporary, bytes);
            File.Move(temporary, path, true);
            spending = null;
        }
    }

    public void Clear()
    {
        lock (gate)
        {
            File.Delete(path);
            spending = null;
        }
    }

    /// <summary>Called before a request that may spend the saved refresh token leaves.</summary>
    public void BeginRefresh(StoredIdentity saved, CancellationToken cancel)
    {
        cancel.ThrowIfCancellationRequested();
        lock (gate) spending = saved.RefreshToken;
    }

    /// <summary>
    /// True while the token handed out by BeginRefresh is still the stored one, so the failed
    /// refresh keeps custody of it.
    /// </summary>
    public bool ResolveRefresh(StoredIdentity saved)
    {
        lock (gate)
            return spending == saved.RefreshToken && Load()?.RefreshToken == saved.RefreshToken;
    }
}
