/*
 * Persists tokens to a per-user file encrypted with Windows DPAPI. Save turns the credentials into
 * UTF-8 JSON, protects them under the current user's scope with fixed entropy, and writes the
 * result as Base64 text. Load reverses those steps. Clear deletes the file.
 */
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace DorvoZa.Identity.Auth;

public sealed class StoredCredentials
{
    [JsonPropertyName("access_token")]   public string? AccessToken   { get; set; }
    [JsonPropertyName("refresh_token")]  public string? RefreshToken  { get; set; }
    [JsonPropertyName("expires_at")]     public long?   ExpiresAt     { get; set; }
}

public static class CredentialStore
{
    /// <summary>
    /// Both Protect and Unprotect receive this entropy, so changing it makes existing files fail to
    /// decrypt, and Load then returns null.
    /// </summary>
    private static readonly byte[] Entropy = Encoding.UTF8.GetBytes("DorvoZa.Identity.v1");

    private static string CredFile => Path.Combine(AppPaths.ConfigDir, "credentials.dat");

    public static StoredCredentials? Load()
    {
        // Unlike Save, which throws here, Load reports no credentials on non-Windows. Bad Base64,
        // a failed decryption or bad JSON also end in the catch and yield null.
        if (!OperatingSystem.IsWindows() || !File.Exists(CredFile)) return null;
        try
        {
            var protected_ = File.ReadAllText(CredFile);
            var bytes      = Convert.FromBase64String(protected_);
            var plain      = ProtectedData.Unprotect(bytes, Entropy, DataProtectionScope.CurrentUser);
            return JsonSerializer.Deserialize<StoredCredentials>(plain);
        }
        catch { return null; }
    }

    public static void Save(StoredCredentials creds)
    {
        if (!OperatingSystem.IsWindows()) throw new PlatformNotSupportedException("The credential store uses DPAPI, which only Windows has.");
        Directory.CreateDirectory(AppPaths.ConfigDir);
        var json      = JsonSerializer.SerializeToUtf8Bytes(creds);
        var protected_ = ProtectedData.Protect(json, Entropy, DataProtectionScope.CurrentUser);
        File.WriteAllText(CredFile, Convert.ToBase64String(protected_));
    }

    public static void Clear()
    {
        if (File.Exists(CredFile)) File.Delete(CredFile);
    }
}
