using DorvoZa.Contracts.Connections;
using DorvoZa.Contracts.Tuner;
using DorvoZa.Contracts.Tuner.Queue;
using DorvoZa.Identity.Database.Entities;
using Operations;
using TunerEntity = DorvoZa.Identity.Database.Entities.DorvoZa;

namespace DorvoZa.Identity.Services.Interfaces;

public interface IUserService
{
    Task<DataUser?> FindUser(string uid);
    Task<DataUser?> FindUserByBattleTag(string battleTag);
    /// <summary>The username the user goes by under the first of the licences held that names one, else the account's.</summary>
    Task<string?> GetUsername(string userId, List<LicenseType> licenses);
}

public interface ILicenseService
{
    /// <summary>Whether the user holds an unexpired licence of the type. The server grants none.</summary>
    Task<bool> HasActiveLicense(string userId, LicenseType type);
}

public interface ILoginHistoryService
{
    /// <summary>The user's logins, newest first.</summary>
    Task<List<LoginHistoryDataUser>> GetUserHistory(string uid);
}

public interface IConnectionService
{
    Task<List<LinkedAccount>> GetLinkedAccounts(string uid);
}

public interface IPlayerIdService
{
    Task<List<DataBlizzardPlayerId>> GetPlayerIds(string playerId);
}

public interface IViewCountService
{
    /// <summary>How many sessions of the user are live (unrevoked, unexpired refresh tokens).</summary>
    Task<int> GetViewerCount(string uid);
}

public interface IQueueService
{
    /// <summary>The queues tuners checked in to within the last ten minutes, with how many are in each.</summary>
    Task<List<QueueModel>> GetQueuesWithCheckins();
}

public interface ITunerService
{
    Task<TunerEntity?> GetTuner(string uid, string tunerId);
    Task CheckIn(string tunerId, string state);
    /// <summary>Applies a partial update of the envelope's user block (see TunerController.Tuner).</summary>
    Task<TunerEntity> Tuner(TunerModel request, string uid);
}

public interface IMailService
{
    Task RequestProvider(string email);
    Task ApproveProvider(string email);
    Task RejectProvider(string email);
    /// <summary>The upload token of an approved address, "" while the request waits.</summary>
    Task<string> GetProvider(string email);
}
