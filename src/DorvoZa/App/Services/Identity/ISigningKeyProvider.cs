using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.App.Services.Identity;

/// <summary>
/// What the local issuer needs from its key owner: the public JWKS it advertises, and the
/// signing credentials and metadata it mints tokens with.
/// </summary>
public interface ISigningKeyProvider
{
    object GetJsonWebKeySet();

    SigningCredentials BuildSigningCredentials();

    IdentityMetadata BuildMetadata();
}

public static class IdentitySigningKeyProvider
{
    /// <summary>The issuer name for a loopback port, e.g. http://127.0.0.1:8910.</summary>
    public static string BuildIssuer(int port) => $"http://127.0.0.1:{port}";
}
