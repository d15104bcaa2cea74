using SSOServer.Data;

namespace SSOServer.Services;

public interface IOIDCService
{
    /// <summary>The application with this name and secret; throws Unauthorized otherwise.</summary>
    Task<Application> VerifyResourceAsync(string name, string secret);

    bool ValidateRedirectUri(Application application, string? redirectUri);

    /// <summary>A one-time authorisation code bound to the application and the code challenge.</summary>
    string Grant(Application application, string? codeChallenge);

    object GetJWKSConfiguration();

    object GetOIDCConfiguration();

    Task<object> VerifyOIDCAsync(Application application, string? code, string? codeVerifier, string? refreshToken);
}
