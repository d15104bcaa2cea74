/*
 * Stores one CachedCredentials record in auth.dat under Assets/Cache beside the executing
 * assembly, as JSON that is Base64-encoded and then XORed byte by byte with one fixed value.
 * Saving stamps the record with its own hash code. The validity checks reload the file, compare
 * the given tokens and that stamp, and require an unexpired ExpiresAt. Load, save and clear each
 * catch and log exceptions, so failures appear as null results or as a missing file.
 */
using Microsoft.Extensions.Logging;
using System.Text;
using System.Text.Json;

namespace DorvoZa.SimHub.Identity.Client;

/// <summary>
/// Handles encrypted file-based storage for authentication credentials.
/// </summary>
internal class CredentialFileStore
{
    private static string GetCredentialsPath()
    {
        // Directory creation does nothing when the folder already exists, so the folder is ensured
        // each time a store is built. A failure here escapes from the constructor, because no try
        // block surrounds it.
        var assemblyFolder = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
        var cacheDir = Path.Combine(assemblyFolder, "Assets", "Cache");
        Directory.CreateDirectory(cacheDir);
        return Path.Combine(cacheDir, "auth.dat");
    }

    private readonly string _credentialsPath;
    private readonly ILogger? _logger;

    public CredentialFileStore( ILogger? logger = null)
    {
        _credentialsPath = GetCredentialsPath();
        _logger = logger;
    }
    public void SaveCredentials(CachedCredentials credentials)
    {
        try
        {
            // Hash is assigned before serializing so that it is written to the file; the checks
            // later recompute GetHashCode on the loaded record and compare the result with this
            // value.
            credentials.Hash = credentials.GetHashCode();
            var json = JsonSerializer.Serialize(credentials);
            var encrypted = Encrypt(json);
            File.WriteAllBytes(_credentialsPath, encrypted);
            _logger?.LogDebug("Credentials saved to {Path}", _credentialsPath);
        }
        catch (Exception ex)
        {
            _logger?.LogError(ex, "Failed to save credentials");
        }
    }
    public CachedCredentials? LoadCachedCredentials()
    {
        try
        {
            if (!File.Exists(_credentialsPath))
            {
                _logger?.LogDebug("No cached credentials file found");
                return null;
            }

            var encrypted = File.ReadAllBytes(_credentialsPath);
            var json = Decrypt(encrypted);
            // Malformed Base64 or JSON throws and is caught below; a JSON null literal gives null
            // and is handled next.
            var credentials = JsonSerializer.Deserialize<CachedCredentials>(json);

            if (credentials == null)
            {
                _logger?.LogWarning("Credentials file is empty or invalid");
                return null;
            }

            _logger?.LogDebug("Credentials loaded from {Path}", _credentialsPath);


            return credentials;
        }
        catch (Exception ex)
        {
            _logger?.LogError(ex, "Failed to load credentials");
            return null;
        }
    }

    /// <summary>
    /// Either the access check or the refresh check must pass, and ExpiresAt must be later than now
    /// in UTC. Each check requires a non-empty stored token, and a null argument skips the
    /// comparison. For example, a null accessToken with a non-empty stored access token and
    /// ExpiresAt an hour ahead returns true.
    /// </summary>
    public bool HasValidCredentials(string className,string accessToken, string? refreshToken)
    {
        var credentials = LoadCachedCredentials();
        return credentials != null &&
               ((!string.IsNullOrEmpty(credentials.AccessToken) &&
                 (accessToken == null || (credentials.AccessToken == accessToken && credentials.Hash == credentials.GetHashCode()))) ||
                (!string.IsNullOrEmpty(credentials.RefreshToken) &&
                 (refreshToken == null || (credentials.RefreshToken == refreshToken && credentials.Hash == credentials.GetHashCode()))))
               && credentials.ExpiresAt > DateTime.UtcNow;
    }
    /// <summary>
    /// Unlike the overload above, a null argument is not a wildcard: a token passes only if it
    /// equals the stored one and the hash stamp matches. The result is logged before it is
    /// returned.
    /// </summary>
    public bool HasValidCredentials(string accessToken, string? refreshToken)
    {
        var credentials = LoadCachedCredentials();
        var r= credentials != null &&
               ((!string.IsNullOrEmpty(credentials.AccessToken) &&
                 (credentials.AccessToken == accessToken && credentials.Hash == credentials.GetHashCode())) ||
                (!string.IsNullOrEmpty(credentials.RefreshToken) &&
                 (credentials.RefreshToken == refreshToken && credentials.Hash == credentials.GetHashCode())))
               && credentials.ExpiresAt > DateTime.UtcNow;
        _logger?.LogInformation("HasValidCredentials Check {res}", r);
        return r;
    }

    /// <summary>
    /// Deleting the file resets the store, since LoadCachedCredentials returns null when the file
    /// is absent.
    /// </summary>
    public void ClearCredentials()
    {
        try
        {
            if (File.Exists(_credentialsPath))
            {
                File.Delete(_credentialsPath);
                _logger?.LogInformation("Credentials cleared from {Path}", _credentialsPath);
            }
        }
        catch (Exception ex)
        {
            _logger?.LogError(ex, "Failed to clear credentials");
        }
    }

    private static byte[] Encrypt(string plainText)
    {
        // Simple obfuscation
        var bytes = Encoding.UTF8.GetBytes(plainText);
        // Base64 characters are all ASCII, so casting each one to a byte keeps one byte per
        // character; Decrypt applies the same XOR to recover the characters before Base64
        // decoding.
        return Convert.ToBase64String(bytes).Select(c => (byte)(c ^ 0xAA)).ToArray();
    }

    private static string Decrypt(byte[] encrypted)
    {
        // Bytes that do not XOR back to valid Base64 make FromBase64String throw, and
        // LoadCachedCredentials turns that exception into null.
        return Encoding.UTF8.GetString(Convert.FromBase64String(string.Concat(encrypted.Select(b => (char)(b ^ 0xAA)))));
    }
}
