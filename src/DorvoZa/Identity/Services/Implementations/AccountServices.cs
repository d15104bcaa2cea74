using DorvoZa.Contracts.Connections;
using DorvoZa.Contracts.Tuner;
using DorvoZa.Contracts.Tuner.Queue;
using DorvoZa.Identity.Database;
using DorvoZa.Identity.Database.Entities;
using DorvoZa.Identity.Services.Implementations.Providers.Exceptions;
using DorvoZa.Endpoints.Services.Exceptions;
using DorvoZa.Identity.Services.Interfaces;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Operations;
using System.Net.Mail;
using System.Security.Cryptography;
using TunerEntity = DorvoZa.Identity.Database.Entities.DorvoZa;

namespace DorvoZa.Identity.Services.Implementations;

public class UserService(GameAddonDbContext db) : IUserService
{
    public async Task<DataUser?> FindUser(string uid) => await db.Users.FindAsync(uid);

    public Task<DataUser?> FindUserByBattleTag(string battleTag) => db.Users.FirstOrDefaultAsync(u => u.BattleTag == battleTag);

    public async Task<string?> GetUsername(string userId, List<LicenseType> licenses)
    {
        var now = DateTimeOffset.UtcNow;
        var held = await db.Licenses.Where(l => l.UserId == userId && licenses.Contains(l.Type) && l.Username != null).ToListAsync();
        return held.FirstOrDefault(l => l.ExpiresAt > now)?.Username ?? (await db.Users.FindAsync(userId))?.Username;
    }
}

public class LicenseService(GameAddonDbContext db) : ILicenseService
{
    public async Task<bool> HasActiveLicense(string userId, LicenseType type)
    {
        var now = DateTimeOffset.UtcNow;
        return (await db.Licenses.Where(l => l.UserId == userId && l.Type == type).ToListAsync()).Any(l => l.ExpiresAt > now);
    }
}

public class LoginHistoryService(GameAddonDbContext db) : ILoginHistoryService
{
    public async Task<List<LoginHistoryDataUser>> GetUserHistory(string uid) =>
        (await db.LoginHistory.Where(h => h.UserId == uid).ToListAsync()).OrderByDescending(h => h.Time).ToList();
}

public class ConnectionService(GameAddonDbContext db) : IConnectionService
{
    public Task<List<LinkedAccount>> GetLinkedAccounts(string uid) =>
        db.Connections.Where(c => c.UserId == uid).Select(c => new LinkedAccount(c.Source, c.ExternalId, c.Name)).ToListAsync();
}

public class PlayerIdService(GameAddonDbContext db) : IPlayerIdService
{
    public Task<List<DataBlizzardPlayerId>> GetPlayerIds(string playerId) =>
        db.BlizzardPlayerIds.Where(p => p.PlayerId == playerId).ToListAsync();
}

public class ViewCountService(GameAddonDbContext db) : IViewCountService
{
    public async Task<int> GetViewerCount(string uid)
    {
        var now = DateTimeOffset.UtcNow;
        return (await db.RefreshTokens.Where(t => t.UserId == uid && !t.Revoked).ToListAsync()).Count(t => t.Expires > now);
    }
}

public class QueueService(GameAddonDbContext db) : IQueueService
{
    public async Task<List<QueueModel>> GetQueuesWithCheckins()
    {
        var since = DateTimeOffset.UtcNow.AddMinutes(-10);
        var tuners = await db.Tuners.Where(t => t.State != null && t.LastCheckIn != null).ToListAsync();
        return tuners.Where(t => t.LastCheckIn > since).GroupBy(t => t.State!)
            .Select(g => new QueueModel(g.Key, g.Count())).OrderBy(q => q.Name).ToList();
    }
}

/// <summary>
/// A user's tuners. Schema version 1 of the envelope is known. Up to <see cref="FreeTunerLimit"/> expected tuner PCs
/// and keypress-throttled PCs up to the tuner's client count are free; more needs an active tuner licence.
/// </summary>
public class TunerService(GameAddonDbContext db, ILicenseService licenseService) : ITunerService
{
    public const int SchemaVersion = 1;
    public const int FreeTunerLimit = 1;

    public Task<TunerEntity?> GetTuner(string uid, string tunerId) =>
        db.Tuners.FirstOrDefaultAsync(t => t.Id == tunerId && t.UserId == uid);

    public async Task CheckIn(string tunerId, string state)
    {
        var tuner = await db.Tuners.FindAsync(tunerId) ?? throw new ArgumentException($"No tuner '{tunerId}'", nameof(tunerId));
        tuner.State = state;
        tuner.LastCheckIn = DateTimeOffset.UtcNow;
        await db.SaveChangesAsync();
    }

    public async Task<TunerEntity> Tuner(TunerModel request, string uid)
    {
        if (request.SchemaVersion is not { } schemaVersion || request.EnvelopeSchemaVersion is not { } envelopeVersion)
            throw new ArgumentException("schemaVersion and envelopeSchemaVersion are required");
        if (schemaVersion != SchemaVersion || envelopeVersion != SchemaVersion)
            throw new NotImplementedException($"Schema version {schemaVersion}/{envelopeVersion} is not supported");
        if (string.IsNullOrEmpty(request.TunerId)) throw new ArgumentException("tunerId is required");
        var user = request.User ?? new TunerUserModel();
        if (user.ExpectedTunersPCCount < 0 || user.ExpectedTunersMaxKeypressThrottleActive < 0)
            throw new ArgumentException("Tuner counts cannot be negative");

        var tuner = await db.Tuners.FindAsync(request.TunerId);
        if (tuner is not null && tuner.UserId != uid) throw new ArgumentException($"Tuner '{request.TunerId}' belongs to another user");
        if (tuner is null) db.Tuners.Add(tuner = new TunerEntity { Id = request.TunerId, UserId = uid });

        var licensed = await licenseService.HasActiveLicense(uid, LicenseType.TUNER);
        if (user.ExpectedTunersPCCount > FreeTunerLimit && !licensed)
            throw new InvalidOperationException($"More than {FreeTunerLimit} expected tuner PC needs a tuner licence");
        if (user.ExpectedTunersMaxKeypressThrottleActive > tuner.ClientCount && !licensed)
            throw new InvalidOperationException($"More than {tuner.ClientCount} keypress-throttled PCs need a tuner licence");

        tuner.SchemaVersion = schemaVersion;
        tuner.EnvelopeSchemaVersion = envelopeVersion;
        if (user.ExpectedTunersPCCount is { } pcCount) tuner.ExpectedTunersPCCount = pcCount;
        if (user.ExpectedTunersMaxKeypressThrottleActive is { } throttle) tuner.ExpectedTunersMaxKeypressThrottleActive = throttle;
        await db.SaveChangesAsync();
        return tuner;
    }
}

/// <summary>
/// Upload-token requests by e-mail: an address asks, an admin approves or rejects, the address then fetches its
/// token. No mail transport is set up, so the note to the admins goes to the log.
/// </summary>
public class MailService(GameAddonDbContext db, ILogger<MailService> logger) : IMailService
{
    private static string Normalise(string email)
    {
        if (!MailAddress.TryCreate(email?.Trim(), out var address)) throw new ArgumentException($"'{email}' is not an e-mail address", nameof(email));
        return address.Address.ToLowerInvariant();
    }

    public async Task RequestProvider(string email)
    {
        var address = Normalise(email);
        var request = await db.ProviderRequests.FindAsync(address);
        if (request?.Status == ProviderRequestStatus.Approved) throw new EmailProviderExistsException(address);
        if (request is null) db.ProviderRequests.Add(new DataProviderRequest { Email = address });
        else request.Status = ProviderRequestStatus.Pending;
        await db.SaveChangesAsync();
        logger.LogInformation("Mail to admins: {Email} asks for an upload token; approve or reject it", address);
    }

    public async Task ApproveProvider(string email)
    {
        var request = await Pending(email);
        request.Status = ProviderRequestStatus.Approved;
        request.Token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
        await db.SaveChangesAsync();
    }

    public async Task RejectProvider(string email)
    {
        var request = await Pending(email);
        request.Status = ProviderRequestStatus.Rejected;
        await db.SaveChangesAsync();
    }

    public async Task<string> GetProvider(string email)
    {
        var request = await db.ProviderRequests.FindAsync(Normalise(email))
            ?? throw new UploadTokenRequiredException($"'{email}' has not asked for an upload token");
        return request.Status switch
        {
            ProviderRequestStatus.Approved => request.Token!,
            ProviderRequestStatus.Rejected => throw new LicenseUploadException($"The upload token request of '{email}' was rejected"),
            _ => ""
        };
    }

    private async Task<DataProviderRequest> Pending(string email)
    {
        var request = await db.ProviderRequests.FindAsync(Normalise(email));
        return request?.Status == ProviderRequestStatus.Pending
            ? request
            : throw new ArgumentException($"'{email}' has no waiting request", nameof(email));
    }
}
