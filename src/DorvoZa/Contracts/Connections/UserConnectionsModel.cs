using DorvoZa.Contracts.Auth;
using DorvoZa.Identity.Database.Entities;

namespace DorvoZa.Contracts.Connections;

/// <summary>An outside account linked to the user.</summary>
public record LinkedAccount(LoginSource Source, string ExternalId, string? Name);

/// <summary>The user's linked accounts, login history, Blizzard player ids and viewer count.</summary>
public record UserConnectionsModel(List<LinkedAccount> Connections, List<LoginHistoryDataUser> History,
    List<DataBlizzardPlayerId> BlizzardIds, int ViewerCount);
