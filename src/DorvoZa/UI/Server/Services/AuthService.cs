/*
 * Backs the client's auth endpoints with cookie sessions kept in an IMemoryCache. LoginAsync, for
 * an already authenticated request, issues a new ticket and stores a CachedSession under
 * SessionStatusKey and the ticket under SessionExpiryKey. It then returns the ticket in an
 * HttpOnly cookie. GetAuthStatusAsync, RestoreSessionAsync and GetAccessTokenAsync read the ticket
 * through TryGetSessionTicket and look up the same cached session, and LogoutAsync passes it to
 * CleanupSession. Other methods push profile data to Cloud and build user info from the caller's
 * claims.
 */
using System.Security.Claims;
using System.Security.Cryptography;
using DorvoZa.Cloud.Extensions;
using DorvoZa.Cloud.Server.Contracts;
using DorvoZa.UI.Server.Models;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
namespace DorvoZa.UI.Server.Services;

public partial class AuthService : IAuthService
{
    #region Fields

    #region static
    /// <summary>
    /// Holds the issuer, token endpoint and JWKS address, built once from AppConstants in the
    /// static constructor.
    /// </summary>
    private record OidcDiscovery(string Issuer, string TokenEndpoint, string JwksUri);
    #endregion
    private static readonly OidcDiscovery ParsedMetadata;
    private readonly IMemoryCache _cache;

    private readonly HttpClient _keycloakClient;
    #endregion

    #region Methods

    #region static

    static AuthService()
    {
        ParsedMetadata = new(AppConstants.Issuer, AppConstants.TokenUrl, AppConstants.JwksUrl);
    }

    #endregion

    public AuthService(HttpClient keycloakClient, IMemoryCache cache)
    {
        _keycloakClient = keycloakClient;
        _cache = cache;
    }

    /// <summary>
    /// Reports signed in only when the cookie's ticket maps to a cached session and
    /// ValidateSessionAsync completes without throwing; the name and email come from the cached
    /// session.
    /// </summary>
    public async Task<AuthStatusResponse> GetAuthStatusAsync(HttpContext context)
    {
        if (!TryGetSessionTicket(context, out var ticket, out _) ||
            !_cache.TryGetValue<CachedSession>(SessionStatusKey(ticket), out var cached))
        {
            return new AuthStatusResponse(false, null, null);
        }
        await ValidateSessionAsync(ticket, cached, context);
        return new(true, cached.DisplayName, cached.Email);
    }

    /// <summary>
    /// After a successful OIDC login, generates a session ticket and sets it as a cookie.
    /// </summary>
    public async Task<AuthState> LoginAsync(HttpContext context, LoginRequest request)
    {
        // A ticket is issued only to a caller whose identity was already established for this
        // request.
        if (context.User.Identity?.IsAuthenticated != true)
            throw new AuthException("Not authenticated");

        CleanupExpiredSession();
        var email = context.User.FindFirst("email")?.Value;
        var name = context.User.FindFirst("name")?.Value;
        var ticket = GenerateToken();
        var expiry = TimeSpan.FromDays(30);
        var statusKey = SessionStatusKey(ticket);
        var createdAt = DateTime.UtcNow;
        var expiryKey = SessionExpiryKey(ticket);
        // A previous ticket from the cookie goes to CleanupSession before the new one is stored,
        // so logging in again does not reuse the old ticket.
        var existingToken = context.Request.Cookies[AppConstants.CookieName];
        var hadExistingTicket = !string.IsNullOrEmpty(existingToken);
        if (hadExistingTicket)
        {
            CleanupSession(existingToken!);
        }
        // Taken from the current authentication properties and kept with the session so that
        // GetAccessTokenAsync can return it later; it may be null.
        var accessToken = await context.GetTokenAsync("access_token");
        // Both entries use the same 30-day expiry as the cookie below.
        _cache.Set(statusKey, new CachedSession(email, name, createdAt, accessToken), expiry);
        _cache.Set(expiryKey, ticket, expiry);
        // Browsers accept SameSite=None only when Secure is also set, so the two go together.
        var cookieOptions = new CookieOptions
        {
            Expires = DateTimeOffset.UtcNow.Add(expiry),
            HttpOnly = true,
            IsEssential = true,
            Path = "/",
            SameSite = SameSiteMode.None,
            Secure = true
        };
        context.Response.Cookies.Append(AppConstants.CookieName, ticket, cookieOptions);
        return new AuthState(true, name, email);
    }

    public Task<string?> GetAccessTokenAsync(HttpContext context)
    {
        if (!TryGetSessionTicket(context, out var ticket, out _) ||
            !_cache.TryGetValue<CachedSession>(SessionStatusKey(ticket), out var cached))
        {
            return Task.FromResult<string?>(null);
        }
        // Unlike the status and restore paths, this lookup does not call ValidateSessionAsync.
        return Task.FromResult(cached.AccessToken);
    }

    public Task LogoutAsync(HttpContext context)
    {
        if (TryGetSessionTicket(context, out var ticket, out _))
            CleanupSession(ticket);
        // The cookie is deleted even when no ticket could be read.
        context.Response.Cookies.Delete(AppConstants.CookieName);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Best-effort user provisioning: creates or updates the user in Cloud
    /// and upserts profile data.
    /// </summary>
    public async Task SyncUserProfileAsync(HttpContext context, SyncUserRequest sync)
    {
        if (context.User.Identity?.IsAuthenticated != true )
            return;

        // The user id comes from the caller's claims, not from the request body's Sub: the sub
        // claim is tried first, then NameIdentifier.
        var sub = context.User.FindFirst(JwtRegisteredClaimNames.Sub)?.Value
                  ?? context.User.FindFirst(ClaimTypes.NameIdentifier)?.Value;
        if (string.IsNullOrWhiteSpace(sub))
            return;
        var userRequest = new CreateUpdateUserRequest(null, sub, sync.Email, sync.Email, sync.FirstName, sync.LastName, sync.PhoneNumber, false, null);
        var profileRequest = new CreateUpdateUserProfileRequest(null, 1, sync.DisplayName, sync.FirstName, sync.LastName, false, null);
        // The user is updated before the profile, and errors from either call are not caught here.
        await CloudClient.UpdateUserAsync(sub, userRequest);
        await CloudClient.SyncProfileAsync(sub, profileRequest);
    }

    public Task<AuthUserInfo> GetCurrentUserInfoAsync(HttpContext context)
    {
        var claims = context.User.Claims.ToList();
        // First name: the GivenName or Name claim type by exact match, then given_name, then Name
        // under AppConstants.NameComparison.
        var first = claims.FirstOrDefault(c => c.Type is ClaimTypes.GivenName or ClaimTypes.Name) ?? context.User.Claims.FirstOrDefault(it => AppConstants.NameComparison.Equals(it.Type, "given_name")) ?? context.User.Claims.FirstOrDefault(it => AppConstants.NameComparison.Equals(it.Type, ClaimTypes.Name));
        var last = claims.FirstOrDefault(c => c.Type is ClaimTypes.Surname or "last_name" or "family_name") ?? context.User.Claims.FirstOrDefault(it => AppConstants.NameComparison.Equals(it.Type, "family_name")) ?? context.User.Claims.FirstOrDefault(it => AppConstants.NameComparison.Equals(it.Type, ClaimTypes.Surname));
        // If the first name is System or the last name is Admin, every name field in the result is
        // null.
        var nonBareNames = !(AppConstants.NameComparison.Equals(first?.Value, "System") || AppConstants.NameComparison.Equals(last?.Value, "Admin"));
        // Takes roles from both ClaimTypes.Role and plain role claims and sorts them by value,
        // ignoring case.
        IReadOnlyList<(string Type, string Value)> roles = claims
            .Where(c => c.Type is ClaimTypes.Role or "role")
            .Select(c => (c.Type, c.Value))
            .OrderBy(it => it.Value, StringComparer.OrdinalIgnoreCase).ToList();
        // The full name exists only when there is a first name, and it is trimmed: first name Ana
        // with no last name gives Ana.
        var result = new AuthUserInfo(roles, first is not null && nonBareNames ?  first.Value : null, last is not null && nonBareNames ? last.Value : null, first is not null && nonBareNames ? $"{first.Value} {last?.Value}".Trim() : null);
        return Task.FromResult(result);
    }

    /// <summary>
    /// Restores a session from the DorvoZa cookie.
    /// Validates the cookie ticket.
    /// </summary>
    public async Task<AuthState> RestoreSessionAsync(HttpContext context, RestoreRequest request)
    {
        // Step 1: Check if already authenticated via cookie
        if (context.User.Identity?.IsAuthenticated == true)
        {
            // An already authenticated request is answered from its own claims, without reading
            // the cookie.
            var email = context.User.FindFirst("email")?.Value;
            var name = context.User.FindFirst("name")?.Value;
            return new AuthState(true, name, email);
        }

        var cookieToken = context.Request.Cookies[AppConstants.CookieName];
        if (string.IsNullOrEmpty(cookieToken))
            return new AuthState(false, null, null);

        // Past the cookie check, the result comes from the same ticket lookup and
        // ValidateSessionAsync call as GetAuthStatusAsync.
        if (!TryGetSessionTicket(context, out var attempt, out _) ||
            !_cache.TryGetValue<CachedSession>(SessionStatusKey(attempt), out var tempCached))
        {
            return new AuthState(false, null, null);
        }
        await ValidateSessionAsync(attempt, tempCached, context);
        return new(true, tempCached.DisplayName, tempCached.Email);
    }

    #endregion
}
