using System.Security.Cryptography;
using System.Text;

namespace DorvoZa.SimHub.Identity.Client;

/// <summary>What the credential file (Assets/Cache/auth.dat) holds.</summary>
public class CachedCredentials
{
    public string? AccessToken { get; set; }
    public string? RefreshToken { get; set; }
    public string? IdentityToken { get; set; }
    public DateTimeOffset ExpiresAt { get; set; }
    public string? UserId { get; set; }
    public string? UserName { get; set; }
    public string? Team { get; set; }
    public int OriginalSettingsHash { get; set; }
    public int Hash { get; set; }

    /// <summary>
    /// Over every value but <see cref="Hash"/>, and the same in every process, so a hash stored in the
    /// file can be checked after a restart.
    /// </summary>
    public override int GetHashCode() =>
        BitConverter.ToInt32(SHA256.HashData(Encoding.UTF8.GetBytes(string.Join("\n",
            AccessToken, RefreshToken, IdentityToken, ExpiresAt.UtcTicks, UserId, UserName, Team, OriginalSettingsHash))));
}

/// <summary>The tokens of a PKCE sign-in, kept in the same credential file.</summary>
public class CachedTokens : CachedCredentials;

/// <summary>The PKCE service's token cache: the credential file.</summary>
internal class TokenCacheService(Microsoft.Extensions.Logging.ILogger? logger = null) : CredentialFileStore(logger)
{
    public void SaveToken(CachedTokens tokens) => SaveCredentials(tokens);
}
