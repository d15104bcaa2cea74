/*
 * Declares the in-memory OpenID identity resources, one API scope and one authorization-code
 * client that the server's startup hands to IdentityServer. Each property builds new objects every
 * time it is read.
 */
using Duende.IdentityModel;
using Duende.IdentityServer;
using Duende.IdentityServer.Models;

namespace DorvoZa.Identity.Configuration.OAuth;

public static class Config
{
    /// <summary>
    /// The Email and Profile resources only get values from the claims the profile service issues.
    /// Here those are the email and name claims.
    /// </summary>
    public static IEnumerable<IdentityResource> IdentityResources =>
        new IdentityResource[]
        {
            new IdentityResources.OpenId(),
            new IdentityResources.Email(),
            new IdentityResources.Profile()
        };

    /// <summary>
    /// A client can only request this scope if the same string appears in its AllowedScopes.
    /// </summary>
    public static IEnumerable<ApiScope> ApiScopes =>
        [
            new ApiScope("rest-api.client-info", "Lets the user access the client information API")
        ];

    /// <summary>
    /// Lifetimes are in seconds. Access tokens last 10 s. A refresh token can be used once, and its
    /// sliding window is 1209600 s (14 days), which starts again each time a refresh issues a new
    /// token. AllowOfflineAccess and the offline_access scope enable refresh tokens.
    /// </summary>
    public static IEnumerable<Duende.IdentityServer.Models.Client> Clients =>
        [
            new Duende.IdentityServer.Models.Client
            {
                // With RequireClientSecret false, the secret below is not required. Authorize
                // requests must still carry a PKCE challenge and a request object.
                ClientId = "DorvoZa",
                ClientSecrets = { new Secret("CLIENT_SECRET_PLACEHOLDER".Sha512()) },
                AllowedGrantTypes = GrantTypes.Code,
                RequireClientSecret = false,
                RequireRequestObject = true,
                RequirePkce = true,
                RedirectUris = { "http://127.0.0.1:8086/callback" },
                PostLogoutRedirectUris =
                {
                    "http://127.0.0.1:8080/logout.html"
                },
                RequireConsent = false,
                AllowedCorsOrigins = { "http://127.0.0.1:8080" },
                AllowRememberConsent = false,
                AllowAccessTokensViaBrowser = true,
                AccessTokenLifetime = 10,
                SlidingRefreshTokenLifetime = 1209600,
                RefreshTokenUsage = TokenUsage.OneTimeOnly,
                AllowOfflineAccess = true,
                RefreshTokenExpiration = TokenExpiration.Sliding,
                AlwaysIncludeUserClaimsInIdToken = true,
                AllowedScopes =
                {
                    IdentityServerConstants.StandardScopes.OpenId,
                    IdentityServerConstants.StandardScopes.Email,
                    IdentityServerConstants.StandardScopes.Profile,
                    IdentityServerConstants.StandardScopes.OfflineAccess,
                    "rest-api.client-info"
                }
            }
        ];
}
