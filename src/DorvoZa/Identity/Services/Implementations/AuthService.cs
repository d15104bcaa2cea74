/*
 * Implements IAuthService for a server that signs users in through external OAuth providers and an
 * OpenID 2.0 flow, and also checks usernames, revokes refresh tokens and issues sessions. Each
 * login method records a pending login in states (source, callback URI, destination) and returns
 * the provider URL; the matching callback passes the returned state value and expected source to
 * states.Take, then exchanges the code through oauth or hands it to the caller. Request and
 * ReturnUrl read the current HttpContext, so methods that use them need an active request. User
 * and token rows live in db, and issuer mints sessions and hashes refresh tokens.
 */
using System.Security.Claims;
using System.Text.RegularExpressions;
using DorvoZa.Api.Auth;
using DorvoZa.Contracts.Auth;
using DorvoZa.Identity.Database;
using DorvoZa.Identity.Services.Interfaces;
using DorvoZa.Identity.Settings;
using DorvoZa.Identity.Utility;
using DorvoZa.Utility.Constants;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.EntityFrameworkCore;

namespace DorvoZa.Identity.Services.Implementations;

public partial class AuthService(
    GameAddonSettings settings,
    GameAddonDbContext db,
    SessionIssuer issuer,
    LoginStateStore states,
    StackStore stack,
    OAuthClient oauth,
    FrontendUrls frontendUrls,
    IHttpClientFactory httpClientFactory,
    IHttpContextAccessor httpContextAccessor) : IAuthService
{
    private const string OpenIdNs = "http://specs.openid.net/auth/2.0";

    /// <summary>
    /// Dereferences HttpContext with the null-forgiving operator, so touching it outside a request
    /// throws NullReferenceException.
    /// </summary>
    private HttpRequest Request => httpContextAccessor.HttpContext!.Request;

    /// <summary>
    /// Builds the provider callback from the current request's base URL, for example action
    /// "GoogleCallback" gives {base}/Server/Auth/GoogleCallback.
    /// </summary>
    private string CallbackUri(string action) => $"{Request.GetBaseUrl()}/Server/Auth/{action}";

    /// <summary>
    /// Yields an empty string when the request has no returnUrl query value.
    /// </summary>
    private string ReturnUrl => Request.Query["returnUrl"].ToString();

    /// <summary>
    /// The pending login is stored before the authorize URL is built, so the state value in the URL
    /// is the one the callback later passes to Take.
    /// </summary>
    private string Begin(OAuthProviderSettings provider, LoginSource source, string action, string destination) =>
        oauth.AuthorizeUrl(provider, states.Add(source, CallbackUri(action), destination));

    private static Dictionary<string, Microsoft.Extensions.Primitives.StringValues> Parse(string queryString) =>
        QueryHelpers.ParseQuery(queryString);

    /// <summary>
    /// Takes returnUrl from the supplied dictionary instead of the request; a null dictionary or a
    /// missing key gives an empty destination.
    /// </summary>
    public Task<string> Login(Dictionary<string, string>? queryParameters) =>
        Task.FromResult(Begin(settings.BattleNet, LoginSource.BattleNet, "Callback", queryParameters?.GetValueOrDefault("returnUrl") ?? ""));

    public async Task<(string Url, ProviderLogin State)> Callback(string queryString)
    {
        var query = Parse(queryString);
        var login = states.Take(query.GetValueOrDefault("state"), LoginSource.BattleNet);
        var token = await oauth.ExchangeCodeAsync(settings.BattleNet, login, query.GetValueOrDefault("code"));
        return (login.Destination, await oauth.UserInfoAsync(settings.BattleNet, LoginSource.BattleNet, token, login.Destination));
    }

    public Task<string> GoogleLogin() => Task.FromResult(Begin(settings.Google, LoginSource.Google, "GoogleCallback", ReturnUrl));

    /// <summary>
    /// Does not exchange the code; it returns the raw code and the pending login so the caller can
    /// finish the exchange, with the destination mapped through frontendUrls.
    /// </summary>
    public Task<(string Url, string Code, PendingLogin State)> GoogleCallback(string queryString)
    {
        var query = Parse(queryString);
        var login = states.Take(query.GetValueOrDefault("state"), LoginSource.Google);
        var code = query.GetValueOrDefault("code").ToString();
        // A missing code comes back as empty StringValues, whose ToString is empty, so both absent
        // and blank codes are rejected here.
        if (code.Length == 0) throw new ArgumentException("The callback carries no code", nameof(queryString));
        return Task.FromResult((frontendUrls.GetFrontendUrlForUri(login.Destination), code, login));
    }

    public Task<string> DiscordLogin() => Task.FromResult(Begin(settings.Discord, LoginSource.Discord, "DiscordCallback", ReturnUrl));

    /// <summary>
    /// Returns the token from the code exchange directly, without a user-info lookup.
    /// </summary>
    public async Task<(string Uri, string Token)> DiscordCallback(string queryString)
    {
        var query = Parse(queryString);
        var login = states.Take(query.GetValueOrDefault("state"), LoginSource.Discord);
        return (login.Destination, await oauth.ExchangeCodeAsync(settings.Discord, login, query.GetValueOrDefault("code")));
    }

    public Task<string> SteamLogin()
    {
        var returnTo = CallbackUri("SteamCallback");
        // OpenID 2.0 has no state parameter, so the state value is appended to return_to and comes
        // back on the callback query.
        var login = states.Add(LoginSource.Steam, returnTo, ReturnUrl);
        return Task.FromResult(QueryHelpers.AddQueryString(settings.SteamOpenIdEndpoint, new Dictionary<string, string?>
        {
            ["openid.ns"] = OpenIdNs,
            ["openid.mode"] = "checkid_setup",
            ["openid.return_to"] = QueryHelpers.AddQueryString(returnTo, "state", login.State),
            ["openid.realm"] = Request.GetBaseUrl(),
            ["openid.identity"] = OpenIdNs + "/identifier_select",
            ["openid.claimed_id"] = OpenIdNs + "/identifier_select"
        }));
    }

    /// <summary>
    /// Accepts only a positive assertion, then has the endpoint confirm it with a
    /// check_authentication request before trusting claimed_id.
    /// </summary>
    public async Task<SteamLoginResult> SteamLoginCallback(string queryString)
    {
        var query = Parse(queryString);
        var login = states.Take(query.GetValueOrDefault("state"), LoginSource.Steam);
        if (query.GetValueOrDefault("openid.mode") != "id_res")
            throw new ArgumentException("Steam did not sign the user in", nameof(queryString));

        // OpenID 2.0 direct verification: Steam confirms the signed fields it sent.
        var check = query.Where(p => p.Key.StartsWith("openid.", StringComparison.Ordinal))
            .ToDictionary(p => p.Key, p => p.Value.ToString());
        // Every openid.* field is echoed back unchanged except the mode, which is switched to ask
        // the endpoint for verification.
        check["openid.mode"] = "check_authentication";
        using var response = await httpClientFactory.CreateClient().PostAsync(settings.SteamOpenIdEndpoint, new FormUrlEncodedContent(check));
        var body = await response.Content.ReadAsStringAsync();
        // The reply is key:value lines; a line equal to is_valid:true after trimming (which also
        // strips a trailing carriage return) must be present, and a non-success status fails as
        // well.
        if (!response.IsSuccessStatusCode || !body.Split('\n').Any(l => l.Trim() == "is_valid:true"))
            throw new InvalidOperationException("Steam did not confirm the login");

        // The ID is the last path segment of claimed_id, for example a claimed_id ending in /id/42
        // yields 42.
        var steamId = query.GetValueOrDefault("openid.claimed_id").ToString().Split('/').Last();
        return new SteamLoginResult(steamId, login.Destination);
    }

    /// <summary>
    /// Anchored pattern: 3 to 16 ASCII letters, digits or underscores, nothing else.
    /// </summary>
    [GeneratedRegex("^[A-Za-z0-9_]{3,16}$")]
    private static partial Regex UsernamePattern();

    /// <summary>
    /// Returns an error message, or null when the name is acceptable.
    /// </summary>
    public async Task<string?> CheckUsername(string username)
    {
        if (string.IsNullOrEmpty(username) || !UsernamePattern().IsMatch(username))
            return "A username has 3 to 16 letters, digits or underscores";
        // The caller's own row is excluded from the uniqueness check, so re-submitting one's
        // current username does not count as taken.
        var uid = httpContextAccessor.HttpContext?.User.FindFirst(Claims.Uid)?.Value;
        var lower = username.ToLowerInvariant();
        // The comparison is case-insensitive: "Alpha_1" is taken when a stored username is
        // "alpha_1".
        return await db.Users.AnyAsync(u => u.Id != uid && u.Username != null && u.Username.ToLower() == lower)
            ? "The username is already taken"
            : null;
    }

    /// <summary>
    /// Gives the same validation result as CheckUsername; writing a username happens in
    /// UpdateSessionPayload.
    /// </summary>
    public Task<string?> UpdateUsername(string username) => CheckUsername(username);

    public async Task UpdateSessionPayload(AuthPayload payload)
    {
        var user = await db.Users.FindAsync(payload.UserId);
        // A missing user or a null username returns quietly; no pattern or uniqueness check is
        // applied here.
        if (user is null || payload.Username is null) return;
        user.Username = payload.Username;
        await db.SaveChangesAsync();
    }

    public async Task Logout(string uid, string refreshToken)
    {
        // Refresh tokens are looked up by SessionIssuer.Hash of the raw token, so the plain token
        // is needed to find the row.
        var token = await db.RefreshTokens.FindAsync(SessionIssuer.Hash(refreshToken));
        // Tokens not found or owned by another user are ignored rather than reported.
        if (token is null || token.UserId != uid) return;
        token.Revoked = true;
        await db.SaveChangesAsync();
    }

    /// <summary>
    /// Returns null instead of a URL when the Blizzard client ID is empty.
    /// </summary>
    public Task<string?> BlizzardLogin() => Task.FromResult(settings.Blizzard.ClientId.Length == 0
        ? null
        : Begin(settings.Blizzard, LoginSource.Blizzard, "BlizzardCallback", ReturnUrl));

    public async Task<DorvoZaToken> BlizzardLoginCallback(string baseUrl)
    {
        // State and code come from the current request query rather than from a passed-in string.
        var login = states.Take(Request.Query["state"], LoginSource.Blizzard);
        // The stored callback must equal baseUrl followed by /Server/Auth/BlizzardCallback; any
        // other base URL is rejected before the code is exchanged.
        if (login.RedirectUri != $"{baseUrl}/Server/Auth/BlizzardCallback")
            throw new ArgumentException("The callback came to another server", nameof(baseUrl));
        var token = await oauth.ExchangeCodeAsync(settings.Blizzard, login, Request.Query["code"]);
        var account = await oauth.UserInfoAsync(settings.Blizzard, LoginSource.Blizzard, token, login.Destination);
        // BattleTag is dereferenced with the null-forgiving operator; the token carries it as its
        // only claim.
        return new DorvoZaToken
        {
            Claims = [new Claim(Claims.BattleTagIdentifier, account.BattleTag!)],
            DestinationUri = login.Destination,
            Source = LoginSource.Blizzard
        };
    }

    /// <summary>
    /// Returns null when no user has payload.UserId; otherwise issuer builds the session against
    /// the same db context.
    /// </summary>
    public async Task<DorvoZaSession?> CreateSession(AuthPayload payload)
    {
        var user = await db.Users.FindAsync(payload.UserId);
        return user is null ? null : await issuer.IssueAsync(db, user, payload);
    }

    public Task<List<WowLogin>> GetBlizzardLogins() => Task.FromResult(stack.WowLogins());
}
