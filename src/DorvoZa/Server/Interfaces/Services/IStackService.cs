using DorvoZa.Contracts.Auth;
using DorvoZa.Identity.Database.Entities;

namespace DorvoZa.Server.Interfaces.Services;

/// <summary>
/// Turns outside logins into sessions and keeps each on the stack under a one-time key until its client
/// fetches it.
/// </summary>
public interface IStackService
{
    Task<StackData> ProcessLogin(ProviderLogin state);
    Task<StackData> ProcessGoogleLogin(PendingLogin state, string code);
    Task<(StackData, DataUser)> ProcessDiscordLogin(string token);
    Task<(StackData, DataUser)> ProcessSteamLogin(string token);
    Task<(StackData, DataUser?)> ProcessBlizzardLogin(DorvoZaSession session);
    Task<DorvoZaSession?> CompleteLogin(string identifierKey);
    Task<DorvoZaSession?> CompleteWoWLogin(string token);
    /// <summary>Completes the login whose key the addon sends in the x-identifier-key header.</summary>
    Task<DorvoZaSession?> CompleteAddonLogin();
    Task<DorvoZaSession> RefreshSession(string accessToken, string refreshToken);
}
