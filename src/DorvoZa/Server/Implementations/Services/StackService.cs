using DorvoZa.Api.Auth;
using DorvoZa.Contracts.Auth;
using DorvoZa.Identity.Database;
using DorvoZa.Identity.Database.Entities;
using DorvoZa.Identity.Services.Implementations;
using DorvoZa.Identity.Services.Interfaces;
using DorvoZa.Identity.Settings;
using DorvoZa.Server.Interfaces.Services;
using DorvoZa.Utility;
using DorvoZa.Utility.Constants;
using Microsoft.EntityFrameworkCore;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.Server.Implementations.Services;

public class StackService(
    GameAddonSettings settings,
    GameAddonDbContext db,
    SessionIssuer issuer,
    StackStore stack,
    OAuthClient oauth,
    FrontendUrls frontendUrls,
    IAuthService authService,
    IHttpContextAccessor httpContextAccessor) : IStackService
{
    public async Task<StackData> ProcessLogin(ProviderLogin state) => (await SignIn(state)).Data;

    public async Task<StackData> ProcessGoogleLogin(PendingLogin state, string code)
    {
        var token = await oauth.ExchangeCodeAsync(settings.Google, state, code);
        return (await SignIn(await oauth.UserInfoAsync(settings.Google, LoginSource.Google, token, state.Destination))).Data;
    }

    public async Task<(StackData, DataUser)> ProcessDiscordLogin(string token) =>
        await SignIn(await oauth.UserInfoAsync(settings.Discord, LoginSource.Discord, token, ""));

    public async Task<(StackData, DataUser)> ProcessSteamLogin(string token) =>
        await SignIn(new ProviderLogin(LoginSource.Steam, token, null, null, ""));

    public async Task<(StackData, DataUser?)> ProcessBlizzardLogin(DorvoZaSession session)
    {
        var identity = await issuer.ReadAsync(session.AccessToken, validateLifetime: true)
            ?? throw new SecurityTokenException("The session was not issued here");
        var user = await db.Users.FindAsync(identity.FindFirst(Claims.Uid)!.Value);
        return (stack.Push(session, user?.BattleTag), user);
    }

    public Task<DorvoZaSession?> CompleteLogin(string identifierKey) => Task.FromResult(stack.Take(identifierKey));

    public Task<DorvoZaSession?> CompleteWoWLogin(string token) =>
        Task.FromResult(stack.IsWowLogin(token) ? stack.Take(token) : null);

    public Task<DorvoZaSession?> CompleteAddonLogin() =>
        Task.FromResult(stack.Take(httpContextAccessor.HttpContext?.Request.Headers["x-identifier-key"].FirstOrDefault()));

    public async Task<DorvoZaSession> RefreshSession(string accessToken, string refreshToken)
    {
        var identity = await issuer.ReadAsync(accessToken, validateLifetime: false)
            ?? throw new SecurityTokenException("The access token was not issued here");
        var uid = identity.FindFirst(Claims.Uid)!.Value;
        var stored = await db.RefreshTokens.FindAsync(SessionIssuer.Hash(refreshToken));
        if (stored is null || stored.Revoked || stored.UserId != uid || stored.Expires < DateTimeOffset.UtcNow)
            throw new SecurityTokenException("The refresh token is unknown, revoked, expired or of another user");
        stored.Revoked = true;

        var payload = AuthPayload.Create(uid);
        payload.Source = Enum.TryParse<LoginSource>(identity.FindFirst(Claims.Source)?.Value, out var source) ? source : null;
        payload.Host = identity.FindFirst(Claims.Host)?.Value;
        var user = await db.Users.FindAsync(uid) ?? throw new SecurityTokenException("The user is gone");
        return await issuer.IssueAsync(db, user, payload);
    }

    /// <summary>
    /// The account of an outside login (made on its first login), its login recorded, a session for it on the
    /// stack. The session's host claim is the encrypted destination, or the front end it went back to where it named none.
    /// </summary>
    private async Task<(StackData Data, DataUser User)> SignIn(ProviderLogin login)
    {
        var connection = await db.Connections.FirstOrDefaultAsync(c => c.Source == login.Source && c.ExternalId == login.ExternalId);
        var user = connection is null ? null : await db.Users.FindAsync(connection.UserId);
        if (user is null)
        {
            user = new DataUser();
            db.Users.Add(user);
            db.Connections.Add(new DataConnection { UserId = user.Id, Source = login.Source, ExternalId = login.ExternalId, Name = login.Name });
        }
        if (login.Source == LoginSource.BattleNet && login.BattleTag is not null)
        {
            user.BattleTag = login.BattleTag;
            if (!await db.BlizzardPlayerIds.AnyAsync(p => p.PlayerId == login.ExternalId))
                db.BlizzardPlayerIds.Add(new DataBlizzardPlayerId { PlayerId = login.ExternalId, BattleTag = login.BattleTag });
        }
        user.LastLogin = DateTimeOffset.UtcNow;
        db.LoginHistory.Add(new LoginHistoryDataUser { UserId = user.Id, Source = login.Source, PlayerId = login.ExternalId });
        await db.SaveChangesAsync();

        var payload = AuthPayload.Create(user.Id);
        payload.Source = login.Source;
        payload.Host = HashUtility.EncryptStringAES(login.Destination.Length > 0 ? login.Destination : frontendUrls.GetFrontendUrlForUri(null));
        var session = await authService.CreateSession(payload) ?? throw new InvalidOperationException("The user is gone");
        return (stack.Push(session), user);
    }
}
