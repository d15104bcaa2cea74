using DorvoZa.Api.Auth;
using DorvoZa.Contracts.Auth;

namespace DorvoZa.Identity.Services.Interfaces;

/// <summary>The game-addon server's logins with outside accounts and its sessions.</summary>
public interface IAuthService
{
    /// <summary>The Battle.net sign-in URL; "returnUrl" in the parameters is where the login goes back to.</summary>
    Task<string> Login(Dictionary<string, string>? queryParameters);
    /// <summary>Exchanges the code of the Battle.net callback: the login's destination and its account.</summary>
    Task<(string Url, ProviderLogin State)> Callback(string queryString);
    Task<string> GoogleLogin();
    /// <summary>The front end to go back to, the code and the pending login of the Google callback.</summary>
    Task<(string Url, string Code, PendingLogin State)> GoogleCallback(string queryString);
    Task<string> DiscordLogin();
    /// <summary>Exchanges the code of the Discord callback: the destination and Discord's access token.</summary>
    Task<(string Uri, string Token)> DiscordCallback(string queryString);
    Task<string> SteamLogin();
    /// <summary>Checks the Steam OpenID assertion with Steam: the Steam id and the destination.</summary>
    Task<SteamLoginResult> SteamLoginCallback(string queryString);
    /// <summary>null when the username can be taken, else why not.</summary>
    Task<string?> CheckUsername(string username);
    /// <summary>null when the username can be set, else why not.</summary>
    Task<string?> UpdateUsername(string username);
    /// <summary>Stores what the user's next sessions carry (the username).</summary>
    Task UpdateSessionPayload(AuthPayload payload);
    Task Logout(string uid, string refreshToken);
    /// <summary>The Blizzard sign-in URL, or null when no Blizzard client is set up.</summary>
    Task<string?> BlizzardLogin();
    /// <summary>Exchanges the code of the current Blizzard callback request: the battle tag claim and destination.</summary>
    Task<DorvoZaToken> BlizzardLoginCallback(string baseUrl);
    /// <summary>A new session for the payload's user, or null when there is no such user.</summary>
    Task<DorvoZaSession?> CreateSession(AuthPayload payload);
    /// <summary>The Blizzard logins waiting for the WoW addon.</summary>
    Task<List<WowLogin>> GetBlizzardLogins();
}
