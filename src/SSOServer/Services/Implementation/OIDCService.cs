using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Options;
using SSOServer.Controllers.Platform;
using SSOServer.Data;
using SSOServer.Data.DAL;
using SSOServer.Services.Exceptions;
using SSOServer.Services.Internal;
using System.Collections.Concurrent;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Endpoints = SSOServer.Controllers.Platform.IPlatformController.Endpoints;

namespace SSOServer.Services.Implementation;

/// <summary>
/// The provider's protocol logic: application credentials, one-time codes with their PKCE challenge, token
/// exchange through <see cref="IJWTService"/> and the published discovery document.
/// </summary>
public class OIDCService(ApplicationStore store, IJWTService jwt, IOptionsMonitor<OIDC> oidc, IHttpContextAccessor http) : IOIDCService
{
    private static readonly ConcurrentDictionary<string, (string Application, string? Challenge)> Codes = new();

    public Task<Application> VerifyResourceAsync(string name, string secret)
    {
        var application = store.Applications.FirstOrDefault(a => a.Name == name);
        if (application is null || !CryptographicOperations.FixedTimeEquals(
                Encoding.UTF8.GetBytes(application.Secret ?? ""), Encoding.UTF8.GetBytes(secret)))
            throw new ExceptionBase(HttpStatusCode.Unauthorized, "invalid_client");
        return Task.FromResult(application);
    }

    public bool ValidateRedirectUri(Application application, string? redirectUri) =>
        redirectUri is not null && application.RedirectUris.Any(r => r.Uri == redirectUri);

    public string Grant(Application application, string? codeChallenge)
    {
        var code = WebEncoders.Base64UrlEncode(RandomNumberGenerator.GetBytes(32));
        Codes[code] = (application.Name, codeChallenge);
        return code;
    }

    /// <summary>Tokens are signed with the shared secret (HS256), so there is no public key to publish.</summary>
    public object GetJWKSConfiguration() => new Dictionary<string, object> { ["keys"] = Array.Empty<object>() };

    public object GetOIDCConfiguration()
    {
        var request = http.HttpContext!.Request;
        var issuer = $"{request.Scheme}://{request.Host}{request.PathBase}/{Endpoints.Base}";
        var settings = oidc.CurrentValue;
        return new Dictionary<string, object>
        {
            ["issuer"] = issuer,
            ["authorization_endpoint"] = $"{issuer}/{Endpoints.Authorize}",
            ["token_endpoint"] = $"{issuer}/{Endpoints.Token}",
            ["userinfo_endpoint"] = $"{issuer}/{Endpoints.UserInfo}",
            ["jwks_uri"] = $"{issuer}/{Endpoints.JWKS}",
            ["registration_endpoint"] = $"{issuer}/{Endpoints.Register}",
            ["response_methods_supported"] = settings.AuthorisationCodeMethods.Select(m => m.ToString().ToLowerInvariant()),
            ["claims_supported"] = settings.SupportedClaims,
            ["claims_types_supported"] = settings.SupportedClaimTypes,
            ["code_challenge_methods_supported"] = settings.SupportedCodeChallengeMethods,
            ["grant_types_supported"] = settings.SupportedGrantTypes,
            ["subject_types_supported"] = settings.SupportedSubjectTypes,
            ["token_types_supported"] = settings.SupportedTokenTypes.Select(t => t.ToString()),
            ["token_endpoint_auth_methods_supported"] = settings.SupportedTokenEndpointAuthMethods,
        };
    }

    /// <summary>
    /// A code is exchanged once, by the application it was granted to, with the verifier whose S256 hash is its
    /// challenge; a refresh token is a token this provider issued to the same application. Either gives a new token.
    /// </summary>
    public Task<object> VerifyOIDCAsync(Application application, string? code, string? codeVerifier, string? refreshToken)
    {
        if (code is not null)
        {
            if (!Codes.TryRemove(code, out var grant) || grant.Application != application.Name)
                throw new ExceptionBase(HttpStatusCode.BadRequest, "invalid_grant");
            if (grant.Challenge is not null && (codeVerifier is null || grant.Challenge !=
                    WebEncoders.Base64UrlEncode(SHA256.HashData(Encoding.ASCII.GetBytes(codeVerifier)))))
                throw new ExceptionBase(HttpStatusCode.BadRequest, "invalid_grant");
        }
        else if (refreshToken is not null)
        {
            string? owner;
            try { owner = jwt.VerifyJWT(refreshToken).Claims.FirstOrDefault(c => c.Type == Models.Claims.ApplicationClaim)?.Value; }
            catch (Exception e) when (e is ArgumentException or Microsoft.IdentityModel.Tokens.SecurityTokenException)
            { throw new ExceptionBase(HttpStatusCode.BadRequest, "invalid_grant"); }
            if (owner != application.Name) throw new ExceptionBase(HttpStatusCode.BadRequest, "invalid_grant");
        }
        else throw new ExceptionBase(HttpStatusCode.BadRequest, "invalid_grant");

        var token = jwt.IssueJWT(application, null);
        return Task.FromResult<object>(new Dictionary<string, object>
        {
            ["access_token"] = token, ["token_type"] = "Bearer", ["expires_in"] = (int)TimeSpan.FromHours(8).TotalSeconds,
        });
    }
}
